/*
 * Drives a wood shaving that G62_Rubanok resets, grows with push progress, and then drops. Init
 * records its local home position. Init_AtStart stops any fall, reparents the shaving to m_parent,
 * and returns it there hidden at zero scale.
 */
using System.Collections;
using UnityEngine;

public class G62_Shaving : GameObj_Base
{
    Vector3 m_RespPoint;

    public float f_FallTime = .75f;

    public override void Init()
    {
        base.Init();

        m_RespPoint = transf.localPosition;
    }

    public override void Init_AtStart()
    {
        // The name-based stop works because Fall starts IFall by the same string.
        StopCoroutine("IFall");

        transf.localScale = Vector3.zero;
        transf.SetParent(m_parent);
        transf.localPosition = m_RespPoint;

        Obj.SetActive(false);
    }

    public void Fall()
    {
        StartCoroutine("IFall");
    }

    IEnumerator IFall()
    {
        Vector3 pos1 = transf.position;
        // The shaving falls straight down to the world y given by m_Offset.y over f_FallTime
        // seconds, then hides.
        Vector3 pos2 = new Vector3(pos1.x, m_Offset.y, pos1.z);

        for (float t = 0f; t < 1f; t += Time.deltaTime/f_FallTime)
        {
            transf.position = Vector3.Lerp(pos1, pos2, t);

            yield return null;
        }
        transf.position = pos2;

        Obj.SetActive(false);
    }
}
