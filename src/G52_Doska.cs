/*
 * Moves a board piece from a panel to its spawn spot and back. ItemCarriedOn remembers the panel
 * parent and the board's position as its return point, then reparents it and places it at the
 * spawn point recorded in Init. When the board returns, On_Resp puts it back under the panel as an
 * icon with taking disabled and tells the current manager.
 */
using UnityEngine;

public class G52_Doska : G_Following_Item
{
    public GameObject m_Icon;
    public GameObject m_Work;

    private Transform m_Panel_parent;

    public override void Init()
    {
        base.Init();
        m_Spawn_Point = transf.position;
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        transf.position = m_Spawn_Point;
        m_Work.SetActive(true);
        m_Icon.SetActive(false);
        Obj.SetActive(false);
    }

    public override void ItemCarriedOn()
    {
        m_Panel_parent = transf.parent;
        m_Resp_Point = transf.position;
        m_First_Resp_Point = m_Resp_Point;
        transf.SetParent(m_parent);
        transf.position = m_Spawn_Point;
    }

    public override void ItemFree()
    {
        // Shifts the board by m_Offset before the base release runs.
        transf.position += m_Offset;
        base.ItemFree();
    }

    public override void On_Resp()
    {
        transf.SetParent(m_Panel_parent);
        m_Work.SetActive(false);
        m_Icon.SetActive(true);
        EnableCollider(false);
        //
        b_mayTaken = false;
        Scene_Manager.insta.m_current_manager.ItemTaken();
    }
}
