/*
 * A hay item that the player drags to the cow. Dropped where Verify succeeds, it flies to the
 * cow's mouth in 0.25 s, makes the cow eat, then resets hidden at its spawn point. Otherwise the
 * base release handles it and the manager is told.
 */
using UnityEngine;

public class G51_Seno : G_Following_Item
{
    G51_Cow m_Cow;

    public override void Init_AtStart()
    {
        transf.position = m_Spawn_Point;
        Obj.SetActive(false);
	}

	public override void On_Screen()
	{
		base.On_Screen();
		EnableCollider(true);
		b_mayTaken = true;
	}
	
	public override void Taken()
	{
		// Base Taken is not called. The take sound and the manager's ItemTaken, which opens the
		// cow's mouth early in the stage, are all that happen.
		if (a_Take != ESound.s_None)
			SoundManager.insta.PlaySound(a_Take, this);
		Scene_Manager.insta.m_current_manager.ItemTaken();
    }

    public override void ItemFree()
    {
        if (Verify(transf.position))
        {
            m_Cow = m_target.GetComponent<G51_Cow>();
            // Keeping z and rotation means only x and y move toward the mouth.
            StartCoroutine(I_Item_Move_To_Target_Position(new Vector3(m_Cow.m_Mouth.position.x, m_Cow.m_Mouth.position.y, transf.position.z), 0.25f, transf.rotation));
        }
        else
        {
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override void On_Resp()
    {
        base.On_Resp();
        b_mayTaken = true;
    }

    public override void On_Target_Position()
    {
        m_Cow.Eating();
        Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
        Init_AtStart();
    }
}
