/*
 * Slides a dirt mound into a pit along a hopping path when the pit is touched, then reports the
 * job done. Init records where the dirt rests, Init_AtStart puts it back there and disables the
 * collider, and Touched starts IDirtSlide, which reads that recorded point.
 */
using UnityEngine;
using System.Collections;

public class G64_Pit : GameObj_Base
{

    public Collider2D m_Collider;
    public Transform m_Dirt;
    public Transform m_Dirt_On_point;
    public AnimationCurve m_Y_curve;
    public float f_Dirt_time = 0.25f;
	public G_Helper m_Helper;
	public Transform m_Point_0;
	public Transform m_Point_2;

    Vector3 m_Dirt_Resp_Point;

    public override void Init()
    {
        base.Init();
        m_Dirt_Resp_Point = m_Dirt.position;
    }

    public override void Init_AtStart()
    {
        m_Dirt.position = m_Dirt_Resp_Point;
        m_Collider.enabled = false;
    }

    public override void Touched()
    {
        StartCoroutine("IDirtSlide");
    }

    IEnumerator IDirtSlide()
    {
        Vector3 pos1 = m_Dirt_Resp_Point;
        Vector3 pos2 = m_Dirt_On_point.position;

        float f_t = 0;
        while (f_t < 1f)
        {
            // Progress runs from 0 to 1 over f_Dirt_time seconds, and m_Y_curve at that progress
            // lifts the dirt above the straight path. After the loop, the dirt is snapped exactly
            // onto pos2.
            m_Dirt.position = Vector3.Lerp(pos1, pos2, f_t) + new Vector3(0, m_Y_curve.Evaluate(f_t), 0);
            yield return 0;
            f_t += Time.deltaTime / f_Dirt_time;
        }

        m_Dirt.position = pos2;
		m_Collider.enabled = false;

        Scene_Manager.insta.ItemPlaced(m_Dirt.position, ESound.s_Magic_1);
        Scene_Manager.insta.m_current_manager.JobComplite();
    }

}
