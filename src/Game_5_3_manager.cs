/*
 * Runs the level after the saw scene: cans are placed into the box, then the box leaves and the
 * fence piece comes in, then the cow appears and its completion ends the game. JobComplite reacts
 * at counts 5 and 6. Event2_Off_Screen at count 5 brings the fence in 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class Game_5_3_manager : Game_Manager 
{
	public G53_Box m_Box_for_bidon;
	public G53_Bidon [] m_Bidons;

	public G53_Zabor m_Zabor;
	public G51_Cow m_Cow;

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		m_Box_for_bidon.Init_AtStart();
		m_Zabor.Init_AtStart();
		m_Cow.Obj.SetActive(true);
		m_Cow.Init_AtStart();
		m_Cow.CloseMouth();
		for(int i=0; i<m_Bidons.Length; i++)
		{
			m_Bidons[i].Init_AtStart();
		}
	}

	public override void ActivateControl ()
	{
		m_Playing = true;
		StartCoroutine("IActivate");
	}

	IEnumerator IActivate()
	{
		yield return new WaitForSeconds(0.5f);
		m_Box_for_bidon.Item_Move_On_Screen();
		yield return new WaitForSeconds(1f);
		Scene_Manager.insta.m_itemController.Initilization();
	}

	public override void Event1_On_Screen ()
	{
		if(m_JobCounter == 0)
		{
			Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
		}
	}

	public override void Event2_Off_Screen ()
	{
		if(m_JobCounter == 5)
		{
			StartCoroutine("IZaborOnScreen");
		}
	}

	IEnumerator IZaborOnScreen()
	{
		yield return new WaitForSeconds(0.5f);
		m_Zabor.Item_Move_On_Screen();
	}

	public override void JobComplite ()
	{
		base.JobComplite ();
		// Five cans placed: the cow moos and the box leaves after 0.5 s.
		if(m_JobCounter == 5)
		{
			m_Cow.Muu();
			StartCoroutine("IBidonsComplite");
		}
		else if(m_JobCounter == 6)
		{
			StartCoroutine("IZaborComplite");
		}
	}

	IEnumerator IBidonsComplite()
	{
		yield return new WaitForSeconds(0.5f);
		m_Box_for_bidon.Item_Move_Off_Screen();
	}

	IEnumerator IZaborComplite()
	{
		yield return new WaitForSeconds(0.5f);
		m_Cow.Spawn();
	}

	public override void Complite (string _string, bool _value)
	{
		// Only "_cow" is handled; other keys are ignored.
		if(_string == "_cow")
		{
			StartCoroutine("IWin");
		}
	}

	IEnumerator IWin()
	{
		yield return new WaitForSeconds(0.5f);
		m_Cow.Obj.SetActive(false);
		FinishGame();
	}

	public override void FinishGame()
	{
		base.FinishGame();
		UI_Manager.insta.but_BackToMenu.GetAway();
		StartCoroutine( IFinishGame() );
	}

	/// <summary>
	/// Salute after 0.5 s, then after time_finish the level returns through BackButton.
	/// </summary>
	IEnumerator IFinishGame()
	{
		yield return new WaitForSeconds(0.5f);
		Scene_Manager.insta.FinalSalut();
		yield return new WaitForSeconds(time_finish);
		BackButton();
	}
}
