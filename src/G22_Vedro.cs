/*
 * Drives a carried item through a fixed sequence of steps, tracked in e_State. Dropped empty on a
 * t2 target, it dips into the G22_Prorub: it moves to m_Point_0, then m_Point_2, where its water
 * fills, then back to m_Point_0, and one job is counted. Dropped filled on a t3 G22_Form_For_Brix,
 * it moves to the pour point and runs IFlowWaterToForm. That coroutine tilts it, drains its water
 * while filling the form, tilts it back, resets to none and counts another job. On_Target_Position
 * is called back after each move ends, and advances the state.
 */
using UnityEngine;
using System.Collections;

public class G22_Vedro : G_Following_Item {

	public enum EState { none, toIceHole0_1, toIceHole2, toIceHole0_2, watered, toForm, flow }
	private EState e_State;

	public SpriteRenderer[] m_renderers;

	public Transform m_Water_tr;
	public Vector2 v_Water_Y_range;
	public GameObject PS_Water;
	public Transform m_Pivot_tr;
	public Vector2 v_Pivot_Z_angle = new Vector2(0, 65);
	public Vector3 f_FlowWaterTime = new Vector3(.25f, 1, .25f);

	private G22_Prorub m_IceHole;
	private G22_Form_For_Brix m_Form_Brix;

	public AudioClip a_Flow_Water;

	public override void Init_AtStart () {
		base.Init_AtStart();
		e_State = EState.none;
		// Starts upright at the x angle, with sprites unmasked and the water at its low end,
		// v_Water_Y_range.x.
		m_Pivot_tr.rotation = Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.x));

		for (int i = 0; i < m_renderers.Length; i++) {
			m_renderers[i].maskInteraction = SpriteMaskInteraction.None;
		}

		PS_Water.SetActive(false);
		m_Water_tr.localPosition = new Vector3(m_Water_tr.localPosition.x, v_Water_Y_range.x, m_Water_tr.localPosition.z);
	}

	public override void ItemCarriedOn () {
		base.ItemCarriedOn();
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider(true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}
	public override void Taken () {
		base.Taken();
		SoundManager.insta.PlaySound(a_Work_Sound, this);
		Scene_Manager.insta.m_current_manager.ItemTaken();
		// Turned off while carried, and left off again if OnTriggerEnter2D fires.
		m_enabled = false;
	}

	public override void ItemFree () {
		// Only two drops are accepted: empty on an e_NeedTarget target, or filled on an
		// e_NeedTarget_2 target. Any other drop falls back to a plain release.
		if ((e_State == EState.none && Verify(transf.position, m_RayMask, e_NeedTarget)) || (e_State == EState.watered && Verify(transf.position, m_RayMask, e_NeedTarget_2))) {

			// If the verified target's type matches neither pair below, the method does nothing
			// further.
			if (m_target.e_Target == ETarget.t2 && e_State == EState.none) {
				m_IceHole = m_target.GetComponent<G22_Prorub>();
				e_State = EState.toIceHole0_1;
				StartCoroutine(I_Item_Move_To_Target_Position(m_IceHole.m_Point_0.position, .25f, transf.rotation));
			} else if (m_target.e_Target == ETarget.t3 && e_State == EState.watered) {
				m_Form_Brix = m_target.GetComponent<G22_Form_For_Brix>();
				// A form with m_enabled set has already been filled, so a second pour is refused
				// and the item is just released.
				if (!m_Form_Brix.m_enabled) {
					e_State = EState.toForm;
					StartCoroutine(I_Item_Move_To_Target_Position(m_Form_Brix.m_Point_Water.position, .25f, transf.rotation));
				} else {
					base.ItemFree();
					Scene_Manager.insta.m_current_manager.ItemFree();
				}
			}
		} else {
			base.ItemFree();
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}
	public override void On_Resp () {
		base.On_Resp();
		// The item stays takeable until the manager's job count equals i_Need_Jobs_Counter.
		if (Scene_Manager.insta.m_current_manager.m_JobCounter != i_Need_Jobs_Counter) {
			b_mayTaken = true;
		}
	}
	public override void On_Target_Position () {
		if (e_State == EState.toIceHole0_1) {
			SoundManager.insta.PlaySound(a_Work_Sound_2, this);
			e_State = EState.toIceHole2;
			for (int i = 0; i < m_renderers.Length; i++) {
				// While dipped, the sprites are hidden inside any sprite mask.
				m_renderers[i].maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
			}
			StartCoroutine(I_Item_Move_To_Target_Position(m_IceHole.m_Point_2.position, f_Activated_speed, transf.rotation));
		} else if (e_State == EState.toIceHole2) {
			e_State = EState.toIceHole0_2;
			// Reaching m_Point_2 sets the water to full, v_Water_Y_range.y, before it moves back
			// up.
			m_Water_tr.localPosition = new Vector3(m_Water_tr.localPosition.x, v_Water_Y_range.y, m_Water_tr.localPosition.z);
			StartCoroutine(I_Item_Move_To_Target_Position(m_IceHole.m_Point_0.position, f_Activated_speed, transf.rotation));
		} else if (e_State == EState.toIceHole0_2) {
			e_State = EState.watered;
			for (int i = 0; i < m_renderers.Length; i++) {
				m_renderers[i].maskInteraction = SpriteMaskInteraction.None;
			}

			Scene_Manager.insta.ItemPlaced(m_IceHole.transform.position + new Vector3(0, 0, -.5f), ESound.s_Magic_1);
			Scene_Manager.insta.m_current_manager.JobComplite();
			base.ItemFree();
		}

		// A separate if rather than an else: it only matches the state set when dropping on a
		// form, so no branch above falls into it.
		if (e_State == EState.toForm) {
			e_State = EState.flow;
			StartCoroutine("IFlowWaterToForm");
		}
	}

	private IEnumerator IFlowWaterToForm () {
		Quaternion _rot1 = Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.x));
		// The tilt target is relative to the rest angle; the default (0, 65) tilts from 0° to 65°.
		Quaternion _rot2 = _rot1 * Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.y));
		for (float t = 0; t < 1; t += Time.deltaTime / f_FlowWaterTime.x) {
			m_Pivot_tr.rotation = Quaternion.Lerp(_rot1, _rot2, t);

			yield return null;
		}
		m_Pivot_tr.rotation = _rot2;

		// WorkSetup must come before the first Work call, so the form's water sprite is shown at
		// its bottom.
		m_Form_Brix.WorkSetup(true);
		SoundManager.insta.PlaySoundLoop(a_Flow_Water);
		PS_Water.SetActive(true);

		float _deltaY = v_Water_Y_range.x - v_Water_Y_range.y;
		for (float t = 0; t < 1; t += Time.deltaTime / f_FlowWaterTime.y) {
			// Bucket water falls from full to low while the same t raises the form's water, so
			// both finish together.
			m_Water_tr.localPosition = new Vector3(m_Water_tr.localPosition.x, v_Water_Y_range.y + _deltaY * t, m_Water_tr.localPosition.z);
			m_Form_Brix.Work(t);
			yield return null;
		}
		m_Water_tr.localPosition = new Vector3(m_Water_tr.localPosition.x, v_Water_Y_range.x, m_Water_tr.localPosition.z);
		PS_Water.SetActive(false);
		SoundManager.insta.StopSoundLoop();
		// The loop never passes t = 1, so this call is what moves the form into its water state.
		m_Form_Brix.Work(1);
		for (float t = 0; t < 1; t += Time.deltaTime / f_FlowWaterTime.z) {
			m_Pivot_tr.rotation = Quaternion.Lerp(_rot2, _rot1, t);

			yield return null;
		}
		m_Pivot_tr.rotation = _rot1;

		// Returns to none, which allows another dip into the ice hole.
		e_State = EState.none;
		Scene_Manager.insta.m_current_manager.JobComplite();
		base.ItemFree();
	}

	public void OnTriggerEnter2D (Collider2D col) {
		// Touching a collider tagged GameController stops this item: it is released from the item
		// controller, and the manager's Taken passes it on.
		if (col.CompareTag("GameController")) {
			m_enabled = false;
			EnableCollider(false);
			col.enabled = false;
			b_mayTaken = false;
			Scene_Manager.insta.m_itemController.ItemFree();
			Scene_Manager.insta.m_current_manager.Taken();
		}
	}
}
