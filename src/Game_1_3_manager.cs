/*
 * Runs the monkey-house game by filling the right panel with one item list per stage and swapping
 * lists when job count thresholds are reached; after the leaves, a button-driven phase picks wall
 * colour, windows and door. Setup hides every stage item and resets walls, windows and doors, and
 * activation spawns the monkey, slides the panel in and then starts the item controller. The
 * panel's lock state follows the taken, freed and completed callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Monkey-house scene: stages run sticks, puzzles, leaves, then colour, windows and door, driven by
/// the job counter and i_Color.
/// </summary>
public class Game_1_3_manager : Game_Manager 
{
	public G13_Monkey m_Monkey;
	public G13_Panel_RightSide m_Panel;
	public List<G_Following_Item> m_Items_Sticks;
	public List<G_Following_Item> m_Items_Puzzles;
	public List<G_Following_Item> m_Items_Leafs;
	public List<G_Following_Item> m_Items_Colors;
	public List<G_Following_Item> m_Items_Windows;
	public List<G_Following_Item> m_Items_Doors;
	public SpriteRenderer[] m_Puzzles_Walls;
	public GameObject[] m_Windows_1;
	public GameObject[] m_Windows_2;
	public GameObject[] m_Windows_3;
	public GameObject[] m_Windows_4;
	public GameObject[] m_Doors;
	public G_Following_Item m_Rope;
	public TimeScale m_RopeScale;
	/// <summary>
	/// Decoration phase: 0 until a colour is chosen, 1 after the colour, 2 after a window, 3 after
	/// a door; each advance shows the Next button, and NextButton reads the phase to load the next
	/// list.
	/// </summary>
	private int i_Color;

	public override void Init_AtStart()
	{
		base.Init_AtStart();
		// Lets the panel report its finished moves back to this manager.
		m_Panel.m_GameManager = this;
		m_Panel.Init_AtStart();
		UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f,-0.65f,0));
		RandomizePanelItems();

		for(int i = 0; i < m_Items_Sticks.Count; i++) 
		{
			m_Items_Sticks[i].Obj.SetActive(false);
			m_Items_Sticks[i].Helps_Off();
		}
		for(int i = 0; i < m_Items_Puzzles.Count; i++) 
		{
			m_Items_Puzzles[i].Obj.SetActive(false);
			m_Items_Puzzles[i].Helps_Off();
		}
		for(int i = 0; i < m_Items_Leafs.Count; i++) 
		{
			m_Items_Leafs[i].Obj.SetActive(false);
			m_Items_Leafs[i].Helps_Off();
		}
		for(int i = 0; i < m_Items_Colors.Count; i++) 
		{
			m_Items_Colors[i].Obj.SetActive(false);
		}
		for(int i = 0; i < m_Items_Windows.Count; i++) 
		{
			m_Items_Windows[i].Obj.SetActive(false);
		}
		for(int i = 0; i < m_Items_Doors.Count; i++) 
		{
			m_Items_Doors[i].Obj.SetActive(false);
		}

		for(int i = 0; i < m_Puzzles_Walls.Length; i++) 
		{
			m_Puzzles_Walls[i].color = Color.white;
			m_Puzzles_Walls[i].gameObject.SetActive(false);
		}

		// Reset before SetWindow and SetDoor so their step advance does not fire during setup.
		i_Color = 0;
		CButton_Prm _prm = new CButton_Prm();
		// Value 0 hides all windows and doors and skips the placement effect, which needs 1 to 4.
		_prm._int = 0;
		SetWindow(_prm);
		SetDoor(_prm);

		m_Panel.SetItems(m_Items_Sticks);
	}
	private void RandomizePanelItems ()
	{
		G_Following_Item _item;

		for(int i = 0; i < 5; i++) 
		{
			// The first four sticks stay in place; swaps run only over indices 4 to Count-1, so
			// with 9 sticks 4 + value*4 rounds to 4..8.
			int rand1 = Mathf.RoundToInt(4 + Random.value * (m_Items_Sticks.Count - 5));
			int rand2 = Mathf.RoundToInt(4 + Random.value * (m_Items_Sticks.Count - 5));
			_item = m_Items_Sticks[rand1];
			m_Items_Sticks[rand1] = m_Items_Sticks[rand2];
			m_Items_Sticks[rand2] = _item;
		}
		for(int i = 0; i < 10; i++) 
		{
			// Puzzles swap over the whole list, indices 0 to Count-1.
			int rand1 = Mathf.RoundToInt(Random.value * (m_Items_Puzzles.Count - 1));
			int rand2 = Mathf.RoundToInt(Random.value * (m_Items_Puzzles.Count - 1));
			_item = m_Items_Puzzles[rand1];
			m_Items_Puzzles[rand1] = m_Items_Puzzles[rand2];
			m_Items_Puzzles[rand2] = _item;
		}
		for(int i = 0; i < 5; i++) 
		{
			// The last leaf never moves: indices run 0 to Count-2.
			int rand1 = Mathf.RoundToInt(Random.value * (m_Items_Leafs.Count - 2));
			int rand2 = Mathf.RoundToInt(Random.value * (m_Items_Leafs.Count - 2));
			_item = m_Items_Leafs[rand1];
			m_Items_Leafs[rand1] = m_Items_Leafs[rand2];
			m_Items_Leafs[rand2] = _item;
		}
	}

	public override void ActivateControl ()
	{
		m_Playing = true;
		StartCoroutine("IActivate");
	}
	private IEnumerator IActivate ()
	{
		m_Monkey.Spawn();
		yield return new WaitForSeconds(1f);
		m_Panel.StartMove(true);
		yield return new WaitForSeconds(1f);

		// The item controller starts only after the panel has had a second to slide in.
		Scene_Manager.insta.m_itemController.Initilization();
	}

	public override void ItemTaken ()
	{
		// While an item is dragged, every panel item is locked; freeing it or completing a job
		// unlocks them.
		m_Panel.UnBlockItems(false);
	}
	public override void ItemFree ()
	{
		m_Panel.UnBlockItems(true);
	}
	public override void JobComplite ()
	{
		base.JobComplite ();
	
		m_Panel.UnBlockItems(true);
		// Counter thresholds pick the stage change: 8 ends sticks, 17 ends puzzles, 22 grows the
		// rope and puts it on the "Item" layer, 23 ends leaves.
		if(m_JobCounter == 8) 
		{ 
		    StartCoroutine("IDealyedSticksComplited"); 
			m_Monkey.Touched();
		}
		else if(m_JobCounter == 17) 
		{ 
		    StartCoroutine("IDealyedPuzzlesComplited"); 
			m_Monkey.Touched();
		}
		else if(m_JobCounter == 22) 
		{ 
			m_RopeScale.StartScale();
			m_Rope.Obj.layer = LayerMask.NameToLayer("Item");
		}
		else if(m_JobCounter == 23) 
		{ 
		    StartCoroutine("IDealyedLeafsComplited"); 
			m_Monkey.Touched();
		}
	}
	public void SetColor (CButton_Prm _prm)
	{
		for(int i = 0; i < m_Puzzles_Walls.Length; i++) 
		{
			m_Puzzles_Walls[i].color = _prm._color;
		}
		// Only the first colour choice advances the phase; later picks just recolour the walls.
		if(i_Color == 0) 
		{
			i_Color = 1;
			UI_Manager.insta.but_Next.GetOn();
		}
	}
	public void SetWindow (CButton_Prm _prm)
	{
		for(int i = 0; i < m_Windows_1.Length; i++) 
		{
			// Only the group matching _int 1 to 4 is shown; any other value hides all four groups.
			m_Windows_1[i].SetActive(_prm._int == 1? true: false);
		}
		for(int i = 0; i < m_Windows_2.Length; i++) 
		{
			m_Windows_2[i].SetActive(_prm._int == 2? true: false);
		}
		for(int i = 0; i < m_Windows_3.Length; i++) 
		{
			m_Windows_3[i].SetActive(_prm._int == 3? true: false);
		}
		for(int i = 0; i < m_Windows_4.Length; i++) 
		{
			m_Windows_4[i].SetActive(_prm._int == 4? true: false);
		}
		// The placement effect always plays at the first window of group 1, whichever group is
		// chosen.
		if(_prm._int > 0 && _prm._int <= 4) Scene_Manager.insta.ItemPlaced(m_Windows_1[0].transform.position,ESound.s_Magic_1);

		if(i_Color == 1) 
		{
			i_Color = 2;
			UI_Manager.insta.but_Next.GetOn();
		}
	}
	public void SetDoor (CButton_Prm _prm)
	{
		for(int i = 0; i < m_Doors.Length; i++) 
		{
			// _int is one-based: 1 shows m_Doors[0], and 0 shows none.
			m_Doors[i].SetActive(_prm._int-1 == i? true: false);
		}
		if(_prm._int > 0 && _prm._int <= 4) Scene_Manager.insta.ItemPlaced(m_Doors[0].transform.position,ESound.s_Magic_1);
		
		if(i_Color == 2) 
		{
			i_Color = 3;
			UI_Manager.insta.but_Next.GetOn();
		}
	}

	private IEnumerator IDealyedSticksComplited ()
	{
		m_Panel.StartMove(false);
		// Waits the panel's move time plus 0.05 s so items are swapped only once the panel is off
		// screen.
		yield return new WaitForSeconds(m_Panel.f_MoveTime + 0.05f);
		m_Panel.SetItems(m_Items_Puzzles);
		yield return new WaitForSeconds(0.25f);
		m_Panel.StartMove(true);
	}	
	private IEnumerator IDealyedPuzzlesComplited ()
	{
		for(int i = 0; i < m_Items_Puzzles.Count; i++) 
		{
			// Placed puzzle items are hidden and the wall sprites shown in their place.
			m_Items_Puzzles[i].Obj.SetActive(false);
		}
		for(int i = 0; i < m_Puzzles_Walls.Length; i++) 
		{
			m_Puzzles_Walls[i].gameObject.SetActive(true);
		}

		m_Panel.StartMove(false);
		yield return new WaitForSeconds(m_Panel.f_MoveTime + 0.05f);
		m_Panel.SetItems(m_Items_Leafs);
		m_RopeScale.Obj.SetActive(false);
		// Takes the rope back off the "Item" layer it was put on at count 22.
		m_Rope.Obj.layer = 2;
		yield return new WaitForSeconds(0.25f);
		m_Panel.StartMove(true);
	}	
	private IEnumerator IDealyedLeafsComplited ()
	{
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(0.75f);
		m_Monkey.Thinking(true);
		yield return new WaitForSeconds(0.75f);
		m_Panel.SetItems(m_Items_Colors);
		yield return new WaitForSeconds(1.5f);
		m_Panel.StartMove(true);
		m_Monkey.Thinking(false);
	}

	public override void NextButton ()
	{
		StartCoroutine(INextGameDelayed());
	}
	private IEnumerator INextGameDelayed ()
	{
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(0.25f);
		UI_Manager.insta.but_Next.GetAway();
		yield return new WaitForSeconds(0.5f);

		// The last choice already advanced the phase, so 1 loads windows and clears colour items,
		// and 2 loads doors and clears windows.
		if(i_Color == 1) 
		{
			m_Panel.SetItems(m_Items_Windows);
			for(int i = 0; i < m_Items_Colors.Count; i++) 
			{
				m_Items_Colors[i].Init_AtStart();
				m_Items_Colors[i].Obj.SetActive(false);
			}
		}
		else if (i_Color == 2) 
		{
			m_Panel.SetItems(m_Items_Doors);
			for(int i = 0; i < m_Items_Windows.Count; i++) 
			{
				m_Items_Windows[i].Init_AtStart();
				m_Items_Windows[i].Obj.SetActive(false);
			}
		}

		yield return new WaitForSeconds(0.5f);
		// Phase 3 means the door was chosen: the panel stays away and the monkey goes home
		// instead.
		if(i_Color != 3) 
		{
			m_Panel.StartMove(true);
			Scene_Manager.insta.BlockControlCollider(false);
		}
		else 
		{
			m_Monkey.GoHome();
		}
	}

	public override void FinishGame ()
	{
		base.FinishGame ();
		UI_Manager.insta.but_BackToMenu.GetAway();
		StartCoroutine(IFinishGame());
	}
	private IEnumerator IFinishGame ()
	{
		Scene_Manager.insta.FinalSalut();
		yield return new WaitForSeconds(time_finish);
		BackButton();
	}
	public override void BackButton ()
	{
		UI_Manager.insta.but_Next.GetAway();
		base.BackButton();
	}
	/// <summary>
	/// Resets and hides the panel; the monkey's animator is stopped only when the monkey is active.
	/// </summary>
	public override void DisableManager ()
	{
		if(m_Monkey.Obj.activeSelf) m_Monkey.m_Animator.StopPlayback();
		m_Panel.Init_AtStart();
		m_Panel.Obj.SetActive(false);
	}
}
