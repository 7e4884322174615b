/*
 * Runs the form's life cycle, kept in e_State: none, then placed, water and ice. Dropping it over
 * a G_Helper target moves and snaps it there and counts a job. After that, G22_Vedro drives
 * WorkSetup and Work to raise the water sprite, and the manager drives them again to fade in the
 * ice. Touching an iced form sends it to a new respawn point, and reaching that point counts the
 * final job and locks the item.
 */
using UnityEngine;

public class G22_Form_For_Brix : G_Following_Item {

	public enum EState { none, placed, water, ice }
	private EState e_State;

	public GameObject m_Icon;
	public GameObject m_Work;

	public Transform m_Point_Water;

	private G_Helper m_Helper;
	public GameObject m_IceBrix;
	public G13_Panel_RightSide m_Panel;

	public SpriteRenderer m_Sprite_Water;
	public Vector2 v_Water_Y_range;
	private float f_Water_Y;

	public SpriteRenderer m_Sprite_Ice;

	public override void Init_AtStart () {
		base.Init_AtStart();
		m_Icon.SetActive(true);
		m_Work.SetActive(false);
		m_IceBrix.SetActive(false);

		Obj.layer = LayerMask.NameToLayer("Item");

		// Stores the height span once so Work can map its 0..1 progress; e.g. a range of (-1, 0.5)
		// gives 1.5.
		f_Water_Y = v_Water_Y_range.y - v_Water_Y_range.x;
		m_Sprite_Water.gameObject.SetActive(false);
		m_Sprite_Ice.gameObject.SetActive(false);
		m_enabled = false;
		b_OnGesture = false;
		e_State = EState.none;
	}

	public override void ItemCarriedOn () {
		base.ItemCarriedOn();
		m_Resp_Point = transf.position;
		m_First_Resp_Point = m_Resp_Point;
		b_mayTaken = true;
		EnableCollider(true);
	}
	public override void Taken () {
		base.Taken();
		Scene_Manager.insta.m_current_manager.ItemTaken();
		m_Icon.SetActive(false);
		m_Work.SetActive(true);
	}

	public override void On_Resp () {
		// A form still in the none state was returned unplaced, so the manager only releases the
		// item; in the placed and water states nothing happens here.
		if (e_State == EState.none) {
			Scene_Manager.insta.m_current_manager.ItemFree();
		} else if (e_State == EState.ice) {
			// Arriving at the respawn point while iced clears the followed item, counts the job
			// and disables the collider and b_mayTaken, so the form can't be picked up again.
			Scene_Manager.insta.m_itemController.m_follow_Item = null;

			Scene_Manager.insta.m_current_manager.JobComplite();
			EnableCollider(false);
			b_mayTaken = false;
		}
	}

	public override void ItemFree () {
		// Before it freezes, a drop either snaps to a verified helper target or returns the form
		// to its icon look; once iced, a release swaps the work visuals for m_IceBrix.
		if (e_State != EState.ice) {
			if (Verify(transf.position)) {
				m_Helper = m_target.GetComponent<G_Helper>();
				StartCoroutine(I_Item_Move_To_Target_Position(m_Helper.transf.position, f_Activated_speed, transf.rotation));
			} else {
				base.ItemFree();
				Helps_Off();
				m_Icon.SetActive(true);
				m_Work.SetActive(false);
			}
		} else {
			base.ItemFree();
			m_Work.SetActive(false);
			m_IceBrix.SetActive(true);
		}
	}

	public override void On_Target_Position () {
		// Moving to the Target2 layer and disabling the helper keep this spot from accepting
		// another drop.
		Obj.layer = LayerMask.NameToLayer("Target2");
		m_Helper.m_enabled = false;
		e_State = EState.placed;
		transf.position = m_Helper.transf.position;
		EnableCollider(true);
		Helps_Off();
		m_Panel.RemoveItem(this);

		Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
		Scene_Manager.insta.m_current_manager.JobComplite();
	}

	public override void WorkSetup (bool value) {
		if (value) {
			if (e_State == EState.placed) {
				// Resets the water to the bottom of its range before it is shown, so the first
				// Work call starts from empty.
				m_Sprite_Water.transform.localPosition = new Vector3(m_Sprite_Water.transform.localPosition.x, v_Water_Y_range.x, m_Sprite_Water.transform.localPosition.z);
				m_Sprite_Water.gameObject.SetActive(true);
			}
			if (e_State == EState.water) {
				// Ice is shown fully transparent, so Work can fade it in through alpha.
				Color _c = m_Sprite_Ice.color;
				_c.a = 0;
				m_Sprite_Ice.color = _c;

				m_Sprite_Ice.gameObject.SetActive(true);
			}
		}
	}

	public override void Work (float value) {
		if (e_State == EState.placed) {
			// Water height is linear in value; with range (-1, 0.5) and value 0.5 it sits at
			// -0.25.
			m_Sprite_Water.transform.localPosition = new Vector3(m_Sprite_Water.transform.localPosition.x, v_Water_Y_range.x + value * f_Water_Y, m_Sprite_Water.transform.localPosition.z);
			// Callers' loops stop short of 1, so only the explicit Work(1) snaps to the top and
			// sets m_enabled, which G22_Vedro reads to refuse a second pour into this form.
			if (value == 1) {
				m_Sprite_Water.transform.localPosition = new Vector3(m_Sprite_Water.transform.localPosition.x, v_Water_Y_range.y, m_Sprite_Water.transform.localPosition.z);
				m_enabled = true;
				e_State = EState.water;
				Scene_Manager.insta.ItemPlaced(transf.position + new Vector3(0, 0, -.5f), ESound.s_Magic_1);
			}
		} else if (e_State == EState.water) {
			Color _c = m_Sprite_Ice.color;
			_c.a = value;
			m_Sprite_Ice.color = _c;
			if (value == 1) {
				_c = m_Sprite_Ice.color;
				_c.a = 1;
				m_Sprite_Ice.color = _c;

				e_State = EState.ice;
			}
			// This runs on every water-state call, so an iced form is back on the Item layer and
			// can be touched again.
			Obj.layer = LayerMask.NameToLayer("Item");
		}
	}

	public override void ItemControllerTouched () {
		// Plays the breaking particles where the form stands, then takes the highest free respawn
		// point from the manager. The form's z is set to m_Resp_Point.z before ItemFree is called.
		if (e_State == EState.ice) {
			SoundManager.insta.PlaySound(a_Work_Sound, this);
			Scene_Manager.insta.m_current_manager.SetPosition(transf.position);
			NewRespPoint(Scene_Manager.insta.m_current_manager.GetVector3());
			transf.position = new Vector3(transf.position.x, transf.position.y, m_Resp_Point.z);
			ItemFree();
		}
	}
}
