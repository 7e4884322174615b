/*
 * A carrot the player pulls out and drops. Taken swaps the half sprite for the full one and asks
 * the manager to play its effect at the carrot. A drop over a basket whose m_enabled is false
 * starts a two-stage move tracked by i_busket_point: first to the basket's m_Point0, then to a
 * point from GetPoint2. On arrival the carrot parents to the basket, becomes untakable and reports
 * JobComplite. Any other drop goes through the base ItemFree and the manager's ItemFree.
 */
using UnityEngine;

public class G33_Carrot : G_Following_Item 
{
    public GameObject m_Half;
    public GameObject m_Full;
    private G33_Basket m_Busket;
    private Vector3 v_busket_point; 
    private int i_busket_point = -1; // -1 - not busket // 0 - backet point0 // 1 - backet point2
    public override void Init()
    {
        base.Init();
        // The start position is recorded once, so Init_AtStart can return the carrot here and
        // reparent it to m_parent, undoing a basket placement.
        m_Resp_Point = transf.position;
    }
    public override void Init_AtStart()
    {
        base.Init_AtStart();
        transf.position = m_Resp_Point;
        transf.SetParent(m_parent);
        b_mayTaken = true;
        i_busket_point = -1;
        EnableCollider(true);
        m_Full.SetActive(false);
        m_Half.SetActive(true);

    }

    public override void Taken()
    {
        base.Taken();
        m_Half.SetActive(false);
        m_Full.SetActive(true);
        if (a_Work_Sound != null)
            SoundManager.insta.PlaySound(a_Work_Sound, this);
        Scene_Manager.insta.m_current_manager.SetPosition(transf.position+ m_Offset);
        Scene_Manager.insta.m_current_manager.ItemTaken();
    }

    public override void On_Resp()
    {
        base.On_Resp();
        m_Full.SetActive(false);
        m_Half.SetActive(true);
        b_mayTaken = true;
        i_busket_point = -1;
        Scene_Manager.insta.m_current_manager.SetPosition(transf.position + m_Offset);

    }
    public override void ItemFree()
    {
        if (Verify(transf.position)==true)
        {
            m_Busket = m_target.GetComponent<G33_Basket>();
            // Only a basket whose m_enabled is false accepts the carrot; otherwise the drop is
            // handled as a plain release.
            if (m_Busket.m_enabled == false)
            {
                i_busket_point = 0;
                StartCoroutine(I_Item_Move_To_Target_Position(m_Busket.m_Point0.position, 0.25f, transf.rotation));
            }
            else
            {
                base.ItemFree();
                Scene_Manager.insta.m_current_manager.ItemFree();
            }
        }
        else
        {
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }
    /// <summary>
    /// State 0 chains the second move to a random basket point, state 1 finishes the placement, and
    /// any other state does nothing.
    /// </summary>
    public override void On_Target_Position()
    {
        if (i_busket_point == 0)
        {
            i_busket_point = 1;
            // The carrot is snapped to m_Point0 before the second move starts, so that leg always
            // begins exactly at the basket mouth.
            transf.position = m_Busket.m_Point0.position;
            v_busket_point = m_Busket.GetPoint2();
            StartCoroutine(I_Item_Move_To_Target_Position(v_busket_point, 0.25f, transf.rotation));
        }
        else
            if (i_busket_point==1)
        {
            // Resetting the state to -1 makes any repeated arrival call a no-op.
            i_busket_point = -1;
            b_mayTaken = false;
            m_Full.SetActive(false);
            m_Half.SetActive(true);
            transf.position = v_busket_point;
            transf.SetParent(m_Busket.transf);
            Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
            if (a_Work_Sound_2 != null)
                SoundManager.insta.PlaySound(a_Work_Sound_2, this);
            Scene_Manager.insta.m_current_manager.JobComplite();
        }

        
    }

  
}
