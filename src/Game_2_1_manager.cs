/*
 * Runs the G21 fishing round. Init_AtStart resets the map and starts the fish, and ActivateControl
 * pans the map to the fishing view and sets up the penguin and hints. Each completed job moves the
 * progress bar, and reaching i_Need_Fish stops the fish, pans back, freezes the penguin and offers
 * the Next button, which switches to m_Game_2_2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_2_1_manager : Game_Manager {

	public Game_2_1_Fish_manager m_Fish_manager;
	public G21_Pinguin m_Pinguin;
	public Transform m_Map_tr;
	public Vector3 v_Map_start_pos = Vector3.one;
	public Vector3 v_Map_fish_pos;

	public g_11_ProgressBar m_Progress_Bar;

	public Vector2 v_Ortho_timer = new Vector2(1, 1);
	public int i_Need_Fish = 10;

	public override void Init_AtStart () {
		base.Init_AtStart();

		m_Map_tr.localPosition = v_Map_start_pos;
		UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0));

		m_Progress_Bar.Init_AtStart();
		// Fish start moving before control is activated.
		m_Fish_manager.Spawn();
	}

	public override void ActivateControl () {
		m_Playing = true;
		StartCoroutine("ICameraScale");
	}

	private IEnumerator ICameraScale () {
		yield return new WaitForSeconds(v_Ortho_timer.x);

		// Waits v_Ortho_timer.x seconds, then pans over v_Ortho_timer.y seconds.
		for (float t = 0; t < 1; t += Time.deltaTime / v_Ortho_timer.y) {
			m_Map_tr.localPosition = Vector3.Lerp(v_Map_start_pos, v_Map_fish_pos, t);
			yield return null;
		}
		m_Map_tr.localPosition = v_Map_fish_pos;
		UI_Manager.insta.m_ProgressBar.GetOn();

		yield return new WaitForSeconds(0.75f);
		m_Pinguin.InitFishingRod();

		yield return new WaitForSeconds(0.75f);
		m_Pinguin.Initilization();

		Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
		// Unblocks input last, after the rod, the penguin and the hint finger are set up.
		Scene_Manager.insta.BlockControlCollider(false);
	}

	public override void JobComplite () {
		base.JobComplite();

		// The float cast keeps the ratio from truncating; with 3 of 10 jobs the bar shows 0.3.
		// Jobs past i_Need_Fish leave the bar as it is.
		if (m_JobCounter <= i_Need_Fish) {
			m_Progress_Bar.SetValue((float)m_JobCounter / i_Need_Fish);
			if (m_JobCounter == i_Need_Fish) {
				Win();
			}
		}
	}

	private void Win () {
		m_Fish_manager.StopSpawn();
		StartCoroutine("IWin");
	}

	private IEnumerator IWin () {
		// Removes the penguin's input handler first, so no more fish are caught during the exit
		// pan.
		InputClass.insta.RemoveController(m_Pinguin);
		yield return new WaitForSeconds(v_Ortho_timer.x);
		UI_Manager.insta.m_ProgressBar.GetAway();
		m_Pinguin.FishRodOff();

		for (float t = 0; t < 1; t += Time.deltaTime / v_Ortho_timer.y) {
			m_Map_tr.localPosition = Vector3.Lerp(v_Map_fish_pos, v_Map_start_pos, t);
			yield return null;
		}
		m_Map_tr.localPosition = v_Map_start_pos;
		
		m_Pinguin.Freeze();

		yield return new WaitForSeconds(1.75f);
		m_Pinguin.Thinking(true);

		UI_Manager.insta.but_Next.GetOn();
	}

	public override void NextButton () {
		UI_Manager.insta.but_BackToMenu.GetAway();
		UI_Manager.insta.but_Next.GetAway();
		StartCoroutine(INextGameDelayed());
	}
	private IEnumerator INextGameDelayed () {
		yield return new WaitForSeconds(time_finish);
		Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_2_2);
	}

	public override void DisableManager () {
		// Stops the penguin's animation only when its object is active.
		if (m_Pinguin.Obj.activeSelf) {
			m_Pinguin.StopAnimation();
		}
	}

	public override void BackButton () {
		UI_Manager.insta.but_Next.GetAway();
		// Hides this round's UI before the base back handling.
		UI_Manager.insta.m_ProgressBar.GetAway();
		base.BackButton();
	}
}
