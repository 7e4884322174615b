/*
 * Handles a nail carried from a panel onto a helper slot and then hammered in. ItemFree flies the
 * nail to the helper found by Verify, or else lets the base class send it back. On_Target_Position
 * swaps the icon for the work sprite, moves the nail to the Target2 layer, removes it from the
 * panel and reports a job. Taken and On_Resp tell the manager about the carry, and Work shrinks
 * the sprite as the hammer's kicks progress.
 */
using UnityEngine;

public class G52_Gvozd : G_Following_Item
{
    public GameObject m_Icon;
    public GameObject m_Work;

    private G_Helper m_Helper;

    public G13_Panel_RightSide m_Panel;

    public Vector2 v_Work_Scale = new Vector2(1.5f, 1f);
    public int i_Kick_count = 3;

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Icon.SetActive(true);
        m_Work.SetActive(false);
    }

    public override void ItemCarriedOn()
    {
        base.ItemCarriedOn();
        // Starts the work sprite at the unhammered scale v_Work_Scale.x on all axes.
        m_Work.transform.localScale = new Vector3(v_Work_Scale.x, v_Work_Scale.x, v_Work_Scale.x);
        Obj.layer = LayerMask.NameToLayer("Item");
        //
        m_Resp_Point = transf.position;
        b_mayTaken = true;
        //
        EnableCollider(true);
    }

    public override void Taken()
    {
        base.Taken();
        Scene_Manager.insta.m_current_manager.ItemTaken();
        m_enabled = false;
    }

    public override void On_Resp()
    {
        Scene_Manager.insta.m_current_manager.ItemFree();
    }

    public override void ItemFree()
    {
        if (Verify(transf.position))
        {
            m_Helper = m_target.GetComponent<G_Helper>();
            StartCoroutine(I_Item_Move_To_Target_Position(m_Helper.transf.position, f_Activated_speed, transf.rotation));
        }
        else
        {
            base.ItemFree();
            Helps_Off();
        }
    }

    public override void On_Target_Position()
    {
        // Turns the helper off so this slot is marked as used.
        m_Helper.m_enabled = false;
        transf.position = m_Helper.transf.position;
        Helps_Off();
        //
        m_Icon.SetActive(false);
        m_Work.SetActive(true);
        //
        Obj.layer = LayerMask.NameToLayer("Target2");
        //
        EnableCollider(true);
        m_Panel.RemoveItem(this);
        //
        Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
        Scene_Manager.insta.m_current_manager.JobComplite();
    }

    public override void Work(float value)
    {
        // Linear from v_Work_Scale.x at value 0 to v_Work_Scale.y at 1. With 1.5 and 1, a value of
        // 1/3 gives 0.5 × 2/3 + 1 ≈ 1.33, and the last of three kicks gives 1.
        float _scale = (v_Work_Scale.x - v_Work_Scale.y) * (1f - value) + v_Work_Scale.y;
        m_Work.transform.localScale = new Vector3(_scale, _scale, _scale);
    }
}
