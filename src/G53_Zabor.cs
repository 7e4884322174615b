/*
 * A fence piece that starts hidden and becomes takeable when brought on screen. When it is dropped
 * on a verified target it moves to that target's G_Helper, snaps there, turns the helper off and
 * counts a job. Other drops send it back with the helps off.
 */
using UnityEngine;

public class G53_Zabor : G_Following_Item 
{
	private G_Helper m_Helper;
	
	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		transf.position = m_Spawn_Point;
		Obj.SetActive(false);
	}

	public override void On_Screen()
	{
		base.On_Screen();
		b_Follow_to_resp = true;
		b_mayTaken = true;
		EnableCollider(true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}

	public override void ItemFree ()
	{
		if(Verify(transf.position))
		{
			m_Helper = m_target.GetComponent< G_Helper >();
			// Kept in m_Helper because On_Target_Position reads it on arrival.
			StartCoroutine( I_Item_Move_To_Target_Position(m_Helper.transf.position, f_Activated_speed, transf.rotation ));
		}
		else
		{
			base.ItemFree();
			Helps_Off();
		}
	}

	public override void On_Target_Position ()
	{
		m_Helper.m_enabled = false;
		transf.position = m_Helper.transf.position;
		Helps_Off();
		Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
		Scene_Manager.insta.m_current_manager.JobComplite();
	}

	public override void On_Resp ()
	{
		base.On_Resp ();
		
		// Once the job count equals i_Need_Jobs_Counter the piece stays untakeable after
		// returning.
		if(Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
		{
		}
		else
		{
			b_mayTaken = true;
		}
	}
}
