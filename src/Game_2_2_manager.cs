/*
 * Runs the G22 round, driven by m_JobCounter thresholds. At 4 jobs it hides the panel and advances
 * m_Lapa, and at 12 it brings the hand back. While the counter is 12, an off-screen event spawns
 * the thermometer, whose "Thermo" completion freezes every water-filled form. Touching iced forms
 * uses GetVector3 and SetPosition, and at 16 jobs the panel returns with the items and the Next
 * button appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_2_2_manager : Game_Manager {

	public G12_Lapa m_Lapa;
	public G13_Panel_RightSide m_Panel;

	public List<G_Following_Item> m_Items_Form_brix;
	public List<Vector3> m_Form_brix_resps = new List<Vector3>();
	public float f_time_ice = 2;
	public G22_Termometr m_Termometr;

	public ParticleSystem m_PS_Snow;
	public G22_PS_mass m_PS_BrockenForm;

	public override void Init_AtStart () {
		base.Init_AtStart();

		m_Panel.m_GameManager = this;
		m_Panel.Init_AtStart();
		UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0));

		m_Lapa.DefaultAllItems();

		for (int i = 0; i < m_Items_Form_brix.Count; i++) {
			m_Items_Form_brix[i].Obj.SetActive(false);
			// Forms start hidden with helpers off, and the panel gets the list to hand them out.
			m_Items_Form_brix[i].Helps_Off();
		}
		m_Panel.SetItems(m_Items_Form_brix);
		m_PS_Snow.Stop();
	}

	public override void ActivateControl () {
		m_Playing = true;
		StartCoroutine("IActivate");
	}
	private IEnumerator IActivate () {
		m_Panel.StartMove(true);
		yield return new WaitForSeconds(1);
		Scene_Manager.insta.m_itemController.m_follow_Item = null;
		Scene_Manager.insta.m_itemController.Initilization();

		Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
	}
		

	public override void Event1_On_Screen () {
		// Each hint finger is tied to one exact counter value, so it shows only at that stage.
		if (m_JobCounter == 4) {
			Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
		}
	}

	public override void Event2_Off_Screen () {
		if (m_JobCounter == 12) {
			m_Termometr.Spawn();
		}
	}

	public override void ItemOnResp () {
		if (m_JobCounter == 5) {
			Fingers_Manager.insta.StartFinger(m_Help_Fingers[2]);
		}
	}
	public override void ItemTaken () {
		if (m_JobCounter == 4 && !m_Lapa.m_need_Item) {
			m_Lapa.VerifyHandOff();
		}
	}

	public override void ItemFree () {
		m_Panel.UnBlockItems(true);
	}
	public override void JobComplite () {
		base.JobComplite();
		// Every completed job unblocks the panel items again.
		m_Panel.UnBlockItems(true);

		if (m_JobCounter == 4) {
			StartCoroutine("IDelayedFormBrix");
		} else if (m_JobCounter == 12) {
			StartCoroutine("IDelayedHand");
		} else if (m_JobCounter == 16) {
			StartCoroutine("IDelayedFinish");
		}
	}

	private IEnumerator IDelayedFormBrix () {
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(1);
		m_Lapa.NextItem();
	}
	private IEnumerator IDelayedHand () {
		yield return new WaitForSeconds(.25f);
		m_Lapa.GetHandOn(true);
	}

	public override void Taken () {
		m_Lapa.TakeItem(true);
	}

	public override void Complite (string _string, bool _value) {
		if (_string == "Thermo" && _value) {
			m_PS_Snow.Play();
			StartCoroutine("IIcedBrix");
		}
		// Gestures on the forms are enabled only while the counter is still 12.
		if (_string == "panel_R" && _value && m_JobCounter == 12) {
			for (int i = 0; i < m_Items_Form_brix.Count; i++) {
				m_Items_Form_brix[i].b_OnGesture = true;
			}
		}
	}

	private IEnumerator IIcedBrix () {
		yield return new WaitForSeconds(1.25f);
		for (int i = 0; i < m_Items_Form_brix.Count; i++) {
			// Only forms in the water state show their ice here; forms in other states ignore this
			// fade.
			m_Items_Form_brix[i].WorkSetup(true);
		}

		for (float t = 0; t < 1; t += Time.deltaTime / f_time_ice) {
			for (int i = 0; i < m_Items_Form_brix.Count; i++) {
				m_Items_Form_brix[i].Work(t);
			}
			yield return null;
		}

		// Rebuilds the respawn list from each form's first respawn point; GetVector3 then uses it
		// up.
		m_Form_brix_resps.Clear();
		for (int i = 0; i < m_Items_Form_brix.Count; i++) {
			m_Items_Form_brix[i].Work(1);
			m_Form_brix_resps.Add(m_Items_Form_brix[i].GetFirstRespPoint());
		}
		m_Termometr.Complite();
		yield return new WaitForSeconds(1.5f);
		m_Panel.StartMove(true);
		yield return new WaitForSeconds(1.5f);
		Fingers_Manager.insta.StartFinger(m_Help_Fingers[3]);
	}

	public override Vector3 GetVector3 () {
		// Returns and removes the point with the highest y; ties keep the earliest, so ys of 1, 3,
		// 3 return index 1. The list must hold at least one point.
		int _index = 0;
		Vector3 _pos = m_Form_brix_resps[_index];
		for (int i = 0; i < m_Form_brix_resps.Count; i++) {
			if (m_Form_brix_resps[i].y > _pos.y) {
				_pos = m_Form_brix_resps[i];
				_index = i;
			}
		}
		m_Form_brix_resps.RemoveAt(_index);
		return _pos;
	}

	public override void SetPosition (Vector3 pos) {
		// Moves the shared break effect to the touched form, plus its m_Offset, and replays it.
		m_PS_BrockenForm.transf.position = pos + m_PS_BrockenForm.m_Offset;
		m_PS_BrockenForm.Play();
	}

	private IEnumerator IDelayedFinish () {
		m_Panel.SetItems(m_Items_Form_brix);
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(1);
		UI_Manager.insta.but_Next.GetOn();
	}
	public override void NextButton () {
		UI_Manager.insta.but_BackToMenu.GetAway();
		UI_Manager.insta.but_Next.GetAway();
		StartCoroutine(INextGameDelayed());
	}
	private IEnumerator INextGameDelayed () {
		yield return new WaitForSeconds(time_finish);
		// Waits time_finish after the buttons leave, then switches to m_Game_2_3.
		Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_2_3);
	}

	public override void DisableManager () {
		for (int i = 0; i < m_Items_Form_brix.Count; i++) {
			m_Items_Form_brix[i].Helps_Off();
		}
		// Re-initialising the panel before hiding it leaves it ready for the next run.
		m_Panel.Init_AtStart();
		m_Panel.Obj.SetActive(false);
	}
}
