/*
 * Handles a milk can that is dropped onto a target holding a cow, fills while the cow is milked,
 * and reports the job once it comes back full. e_state separates the empty pass from the full one.
 * A valid drop blocks the item controller, and IDoyka unblocks it when the filling ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G51_Bidon : G_Following_Item
{
    public enum EState
    {
        empty, full
    }

    EState e_state;
    G51_Vimya m_Vimya;

    public Transform m_Milk;
    /// <summary>
    /// Local y of the milk surface: x when empty, y when full.
    /// </summary>
    public Vector2 m_Milk_Y;
    public ParticleSystem m_Milk_PS;

    public override void Init_AtStart()
    {
        transf.position = m_Spawn_Point;
        e_state = EState.empty;
        m_Milk.localPosition = new Vector3(m_Milk.localPosition.x,m_Milk_Y.x, m_Milk.localPosition.z);
        m_Milk_PS.Stop();
        Obj.SetActive(false);
    }

    public override void On_Screen()
    {
        base.On_Screen();
        EnableCollider(true);
        b_mayTaken = true;
    }

    public override void ItemFree()
    {
        if(Verify(transf.position))
        {
            // Blocks the item controller from the valid drop until IDoyka ends.
            Scene_Manager.insta.m_itemController.b_Block = true;
            m_Vimya = m_target.GetComponent<G51_Vimya>();
            StartCoroutine(I_Item_Move_To_Target_Position(m_Vimya.m_BidonPoint.position, 0.25f, transf.rotation));
        }
        else
        {
            // A miss keeps x and y but resets z to the spawn depth plus the item offset.
            transf.position = new Vector3(transf.position.x, transf.position.y, m_Spawn_Point.z + m_ItemOffset.z);
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override void On_Resp()
    {
        base.On_Resp();

        // Only an empty can may be picked up again. A full can returning to its spawn completes
        // the job instead.
        if(e_state == EState.empty)
        {
            b_mayTaken = true;
        }
        else
            Scene_Manager.insta.m_current_manager.JobComplite();
    }

    public override void On_Target_Position()
    {
        // The full check stops a second arrival from milking again.
        if(e_state == EState.empty)
        {
            transf.position = m_Vimya.m_BidonPoint.position;
            StartCoroutine("IDoyka");
        }
    }

    IEnumerator IDoyka()
    {
        m_Vimya.m_Cow.Doyka();
        m_Milk_PS.Play();

        Vector3 pos1 = new Vector3(m_Milk.localPosition.x, m_Milk_Y.x, m_Milk.localPosition.z);
        Vector3 pos2 = new Vector3(m_Milk.localPosition.x, m_Milk_Y.y, m_Milk.localPosition.z);

        // The milk rises from m_Milk_Y.x to m_Milk_Y.y over 2 seconds and is then set exactly.
        for (float t = 0f; t < 1f; t+=Time.deltaTime / 2f)
        {
            m_Milk.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return null;
        }

        m_Milk_PS.Stop();
        m_Milk.localPosition = pos2;
        e_state = EState.full;
        Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_None);
        Scene_Manager.insta.m_current_manager.Complite("_milk", true);

        // Sends the full can back, and On_Resp then reports the job.
        base.ItemFree();
        Scene_Manager.insta.m_itemController.b_Block = false;
    }
}
