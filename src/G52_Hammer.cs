/*
 * Animates a hammer that drives a placed nail in. Dropping it with its kick point on a nail moves
 * the hammer onto that nail. On_Target_Position then starts IWork, which swings the hammer down
 * and up once per kick, shrinking the nail through its Work after each kick. It then disables the
 * nail, reports a job and releases the hammer. Dropped anywhere else, the hammer goes back and the
 * manager unblocks the panel.
 */
using UnityEngine;
using System.Collections;

public class G52_Hammer : G_Following_Item
{
    public Transform m_Kick_Point;
    public GameObject m_Icon;
    public GameObject m_Work;
    public Transform m_Work_tr;
    private Vector3 v_Work_def_pos;

    public AnimationCurve a_WorkScaleCurve;
    public ParticleSystem m_Kick_PS;

    public float f_KickHalfTime = 0.5f;
    private G52_Gvozd m_Gvozd;

    public override void Init()
    {
        base.Init();
        m_Kick_PS.Stop();
        v_Work_def_pos = m_Work_tr.localPosition;
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_enabled = false;
        m_Gvozd = null;
        m_Kick_PS.Stop();
        m_Icon.SetActive(true);
        m_Work.SetActive(false);
        m_Work_tr.localPosition = v_Work_def_pos;
        transf.position = m_Spawn_Point;
        Obj.SetActive(false);
    }

    public override void On_Screen()
    {
        base.On_Screen();
        m_Resp_Point = transf.position;
        b_mayTaken = true;
        //
        EnableCollider(true);
    }

    public override void Taken()
    {
        base.Taken();
        m_enabled = false;
    }

    public override void ItemFree()
    {
        Helps_Off();
        if (Verify(m_Kick_Point.position))
        {
            m_Gvozd = m_target.GetComponent<G52_Gvozd>();
            // Keeps its own z, so only its x and y line up with the nail.
            StartCoroutine(I_Item_Move_To_Target_Position(new Vector3(m_Gvozd.transf.position.x, m_Gvozd.transf.position.y, transf.position.z), f_Activated_speed, transf.rotation));
        }
        else
        {
            Helps_Off();
            base.ItemFree();
            // A miss ends the carry, so the manager unblocks the panel items.
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override void On_Target_Position()
    {
        m_enabled = true;
        //
        StartCoroutine("IWork");
    }

    IEnumerator IWork()
    {
        // Puts the kick point just in front of the nail, 0.1 lower in z.
        m_Kick_Point.position = m_Gvozd.transf.position + new Vector3(0, 0, -0.1f);
        // The two ends of the curve give the raised and the struck scale, and each swing lerps
        // between them.
        float _scale = a_WorkScaleCurve.Evaluate(0f);
        Vector3 scale1 = new Vector3(_scale, _scale, _scale);
        _scale = a_WorkScaleCurve.Evaluate(1f);
        Vector3 scale2 = new Vector3(_scale, _scale, _scale);
        m_Work_tr.localScale = scale1;
        //
        m_Icon.SetActive(false);
        m_Work.SetActive(true);
        //
        Vector3 pos1 = v_Work_def_pos;
        Vector3 pos2 = pos1 + new Vector3(0, 0.1f, 0);
        //
        for (int i = 0; i < m_Gvozd.i_Kick_count; i++)
        {
            // DOWN
            for (float t = 0f; t < 1f; t += (Time.deltaTime / f_KickHalfTime))
            {
                m_Work_tr.localScale = Vector3.Lerp(scale1, scale2, t);
                m_Work_tr.localPosition = Vector3.Lerp(pos1, pos2, t);
                yield return null;
            }
            m_Work_tr.localScale = scale2;
            m_Work_tr.localPosition = pos2;
            // UP
            for (float t = 0f; t < 1f; t += (Time.deltaTime / f_KickHalfTime))
            {
                m_Work_tr.localScale = Vector3.Lerp(scale2, scale1, t);
                m_Work_tr.localPosition = Vector3.Lerp(pos2, pos1, t);
                yield return null;
            }
            m_Work_tr.localScale = scale1;
            m_Work_tr.localPosition = pos1;
            //
            m_Kick_PS.Play();
            SoundManager.insta.PlaySound(a_Work_Sound, this);
            // Progress after this kick: 1/3, 2/3 and then 1 for three kicks.
            m_Gvozd.Work((float)(i + 1) / m_Gvozd.i_Kick_count);
        }
        // A hammered nail is no target any more, so each job needs another nail.
        m_Gvozd.EnableCollider(false);
        Scene_Manager.insta.ItemPlaced(m_Gvozd.transf.position, ESound.s_Magic_1);
        Scene_Manager.insta.m_current_manager.JobComplite();
        //
        yield return new WaitForSeconds(0.15f);
        m_Work.SetActive(false);
        m_Icon.SetActive(true);
        base.ItemFree();
    }

    public override void On_Resp()
    {
        base.On_Resp();
        // After the final job the hammer stays untakeable when it returns.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter != i_Need_Jobs_Counter)
        {
            b_mayTaken = true;
        }
    }
}
