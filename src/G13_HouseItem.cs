/*
 * Handles a house part dragged from a side panel onto a G_Helper target. Taken swaps its icon for
 * the working look. Dropped over a valid target, it moves onto the helper, takes the helper's
 * position (and rotation when b_SetHelpRotation is set), leaves the panel and reports the job.
 * Dropped elsewhere, it is freed and shows its icon again.
 */
using UnityEngine;

public class G13_HouseItem : G_Following_Item {
	public GameObject m_Icon;
	public GameObject m_Work;
	G_Helper m_Helper;
	public G13_Panel_RightSide m_Panel; //if droped resp back to panel
	public bool b_SetHelpRotation = true;

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		if (b_SetHelpRotation) {
			transf.rotation = Quaternion.identity;
		}
		m_Icon.SetActive (true);
		m_Work.SetActive (false);
	}

	public override void ItemCarriedOn ()
	{
		base.ItemCarriedOn ();
		// The spot where the hand left the part becomes its respawn point.
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider (true);
	}

	public override void Taken ()
	{
		base.Taken ();
		Scene_Manager.insta.m_current_manager.ItemTaken ();
		m_enabled = false;
		m_Icon.SetActive (false);
		m_Work.SetActive (true);
	}

	public override void On_Resp ()
	{
		Scene_Manager.insta.m_current_manager.ItemFree();
	}

	public override void ItemFree ()
	{
		if (Verify (transf.position)) {
			m_Helper = m_target.GetComponent<G_Helper>();
			StartCoroutine(I_Item_Move_To_Target_Position(m_Helper.transf.position, f_Activated_speed, transf.rotation));
		} else {
			base.ItemFree ();
			Helps_Off();
			m_Icon.SetActive (true);
			m_Work.SetActive (false);
		}
	}

	public override void On_Target_Position ()
	{
		// The helper is disabled so it cannot take another part.
		m_Helper.m_enabled = false;
		transf.position = m_Helper.transf.position;
		if (b_SetHelpRotation) {
			transf.rotation = m_Helper.transf.rotation;
		}
		Helps_Off ();
		m_Panel.RemoveItem (this);
		if(a_Work_Sound_2 != null)SoundManager.insta.PlaySound(a_Work_Sound_2,this);
		Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
		Scene_Manager.insta.m_current_manager.JobComplite ();
	}
}
