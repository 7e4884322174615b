/*
 * Describes the cut lines of a log. Each CLine pairs a start and an end point with a mask, and
 * Init caches the mask's full x scale and the distance between the points. G62_Rubanok reads these
 * values to move along each line and to grow its mask.
 */
using UnityEngine;

[System.Serializable]
public class CLine
{
    public Transform m_Point1;
    public Transform m_Point2;
    public float m_Distance;

    public Transform m_Mask;
    [HideInInspector]
    public float f_Mask_scale;

    public void Init()
    {
        // The full width is stored before G62_Rubanok sets the mask's x scale to 0, so the grow
        // target is kept.
        f_Mask_scale = m_Mask.localScale.x;
        // This is a world-space length, and G62_Rubanok divides progress by it, so the two points
        // must not coincide.
        m_Distance = (m_Point2.position - m_Point1.position).magnitude;
    }
}

public class G62_Brevno : GameObj_Base
{
    public CLine[] m_Lines;

    public override void Init()
    {
        base.Init();

        for (int i = 0; i < m_Lines.Length; i++)
        {
            m_Lines[i].Init();
        }
    }

    public override void Init_AtStart()
    {
        for (int i = 0; i < m_Lines.Length; i++)
        {
            m_Lines[i].m_Mask.gameObject.SetActive(false);
        }
    }
}
