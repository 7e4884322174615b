/*
 * Helper object linked to an item: Init_AtStart marks it enabled and hides it, and Spawn shows it
 * through the TimeScale animation if one is set, otherwise directly, and then starts any blinkers.
 */
using UnityEngine;

[ExecuteInEditMode]
public class G_Helper : GameObj_Base {
    public bool b_Collect;
    public scr_Target_Marker m_Tarket_Marker;


    public TimeScale m_TimeScale;
    public SinColorBlinker m_Blinker;
    public SinColorBlinkers m_Blinkers;


    public override void Init_AtStart()
	{
        m_enabled = true;
        transf.SetParent(m_parent);
        Obj.SetActive(false); 
    }

	public override void Spawn ()
	{
        if (m_TimeScale != null) { m_TimeScale.StartScale(); }
        else { Obj.SetActive(true); }

        if (m_Blinker != null) { m_Blinker.Play(); }

        if(m_Blinkers != null) { m_Blinkers.Play(); }

    }
}
