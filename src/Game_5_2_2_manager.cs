/*
 * Runs a level driven by m_JobCounter: corner cuts with the saw, then three desks fed from the
 * side panel and sawn, then fence pieces and nails from the panel, then hammering and brushing.
 * After that the Next button leads to Game_5_3. JobComplite, ItemTaken, ItemFree, ItemOnResp and
 * Complite each branch on exact counter values, so a stage changes only when the counter hits
 * those numbers. Coroutines started by name add short delays between panel and item moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_5_2_2_manager : Game_Manager 
{
	public G52_Saw m_Saw;
	public G52_Hammer m_Hammer;
	public G52_Brush m_Brush;

	public GameObject m_Brush_TargetCollider;
	public SpriteMask [] m_Gvozdi_masks;

	public Vector2 m_Saw_Speed = new Vector2(10f,1f);

	public G_Helper[] m_Helps_Corners_For_Saw;
	public G_Helper[] m_Helps_Desk1_For_Saw;
	public G_Helper[] m_Helps_Desk2_For_Saw;
	public G_Helper[] m_Helps_Desk3_For_Saw;
	public G13_Panel_RightSide m_Panel;
	public List<G_Following_Item> m_Items_Doski;
	private int i_current_desk;
	public List<G_Following_Item> m_Items_Zabor;
	public List<G_Following_Item> m_Items_Gvozdi;


	public override void Init_AtStart ()
	{
		base.Init_AtStart();

		// The panel records respawn positions for the desks and gets this manager before its own
		// reset.
		m_Panel.GetFakeRespPos(m_Items_Doski);
		m_Panel.m_GameManager = this;
		m_Panel.Init_AtStart();

		UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f,-0.2f,0f));

		// Shuffled before the fence items are reset below.
		RandomizePanelItems();

		m_Saw.m_Help_Obj = m_Helps_Corners_For_Saw;
		m_Saw.f_cutting_Speed = m_Saw_Speed.x;
		m_Hammer.Init_AtStart();
		m_Brush.Init_AtStart();
		m_Brush_TargetCollider.SetActive(false);
		for(int i=0; i<m_Gvozdi_masks.Length; i++)
		{
			m_Gvozdi_masks[i].enabled = false;
		}

		for(int i=0; i<m_Items_Doski.Count; i++)
		{
			m_Items_Doski[i].Init_AtStart();
			m_Items_Doski[i].Obj.SetActive(true);
		}
		for(int i=0; i<m_Items_Zabor.Count; i++)
		{
			m_Items_Zabor[i].Init_AtStart();
			m_Items_Zabor[i].Obj.SetActive(false);
		}
		for(int i=0; i<m_Items_Gvozdi.Count; i++)
		{
			m_Items_Gvozdi[i].Init_AtStart();
			m_Items_Gvozdi[i].Obj.SetActive(false);
		}
	}

	void RandomizePanelItems()
	{
		G_Following_Item temp;
		for(int i=0; i<5; i++)
		{
			// Indices run from 2 to Count-1, so the first two fence items keep their places; with
			// eight items 2+value*5 rounds to 2..7. A swap may pick the same index twice.
			int ind1 = Mathf.RoundToInt(2+Random.value * (m_Items_Zabor.Count-3));
			int ind2 = Mathf.RoundToInt(2+Random.value * (m_Items_Zabor.Count-3));
			temp = m_Items_Zabor[ind1];
			m_Items_Zabor[ind1] = m_Items_Zabor[ind2];
			m_Items_Zabor[ind2] = temp;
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
		// Once six jobs are counted, the saw stays untakeable after returning.
		m_Saw.i_Need_Jobs_Counter = 6; 
		m_Saw.Item_Move_On_Screen();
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

	public override void JobComplite ()
	{
		base.JobComplite ();
		
		// Five corner cuts done: cutting takes m_Saw_Speed.y per unit and the first desk becomes usable.
		if(m_JobCounter == 5)
		{
			m_Saw.f_cutting_Speed = m_Saw_Speed.y;
			//засовываем первый элемент
			i_current_desk = 0;
			m_Saw.m_Help_Obj = m_Helps_Desk1_For_Saw;
			m_Items_Doski[i_current_desk].EnableCollider(true);

			StartCoroutine("IDelayedHelp2");
		}
		else if(m_JobCounter == 7)
		{
			// Raising the target and setting b_mayTaken lets the saw be used again for the next
			// desk.
			m_Saw.i_Need_Jobs_Counter = 8;
			//засовываем второй элемент
			m_Saw.m_Help_Obj = m_Helps_Desk2_For_Saw;
			m_Saw.b_mayTaken = true;

			i_current_desk++;
			// Only the current desk's collider is switched on here.
			m_Items_Doski[i_current_desk].EnableCollider(true);
		}
		else if(m_JobCounter == 9)
		{
			m_Saw.i_Need_Jobs_Counter = 10;
			//засовываем третий элемент
			m_Saw.m_Help_Obj = m_Helps_Desk3_For_Saw;
			m_Saw.b_mayTaken = true;

			i_current_desk++;
			m_Items_Doski[i_current_desk].EnableCollider(true);
		}
		else if(m_JobCounter == 12)
		{
			StartCoroutine("IStartZaborItems");
		}
		else if(m_JobCounter == 18)
		{
			StartCoroutine("IZaborItemsComplete");
		}
		else if(m_JobCounter == 26)
		{
			StartCoroutine("IGvozdiComplite");
		}
		else if(m_JobCounter == 36)
		{
			// At 36 the brush fills everything and the held item is released.
			m_Brush.FillAll();
			Scene_Manager.insta.m_itemController.ItemFree();
		}
	}

	public override void ItemTaken ()
	{
		// Counter 10 is advanced here directly, without base.JobComplite, so no JobComplite branch
		// runs for 11.
		if(m_JobCounter == 6 || m_JobCounter == 8 || m_JobCounter == 11)
		{
			m_Panel.StartMove(false);
		}
		else if(m_JobCounter == 10)
		{
			m_JobCounter++;
		}
		else if(m_JobCounter >= 12)
		{
			m_Panel.UnBlockItems(false);
		}
	}

	IEnumerator IDelayedHelp2()
	{
		yield return new WaitForSeconds(0.5f);
		Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
	}

	public override void ItemFree ()
	{
		// Panel items are unblocked on release only from 12 through 33.
		if(m_JobCounter >= 12 && m_JobCounter < 34)
		{
			m_Panel.UnBlockItems(true);
		}
	}

	public override void ItemOnResp ()
	{
		if(m_JobCounter == 10)
		{
			// At 10 the returned saw leaves the screen.
			m_Saw.Item_Move_Off_Screen();
		}
		else if(m_JobCounter == 34)
		{
			StartCoroutine("IHammerComplite");
		}
		else if(m_JobCounter == 36)
		{
			StartCoroutine("IBrushComplite");
		}
	}

	public override void Complite (string _string, bool _value)
	{
		if(_string == "panel_R")
		{
			if(_value)
			{
				// At 6, 8 and 10 the current desk is released; at 10 the next one follows after
				// 0.35 s, so m_Items_Doski needs at least four entries.
				if(m_JobCounter == 6 || m_JobCounter == 8 || m_JobCounter == 10)
				{
					m_Items_Doski[i_current_desk].ItemFree();
					if(m_JobCounter == 10)
					{
						StartCoroutine("IDelayerDesk4");
					}
				}
			}
			else if(m_JobCounter < 12)
			{
				// Below 12, a false panel report counts as a job.
				JobComplite();
			}
		}

		if(_string == "desk")
		{
			if(_value)
			{
				m_Panel.StartMove(true);
			}
		}
	}

	IEnumerator IDelayerDesk4()
	{
		yield return new WaitForSeconds(0.35f);
		i_current_desk++;
		m_Items_Doski[i_current_desk].ItemFree();
	}

	IEnumerator IStartZaborItems()
	{
		for(int i=0; i<m_Items_Doski.Count; i++)
		{
			// Desks are reset before the panel switches to the fence items.
			m_Items_Doski[i].Init_AtStart();
		}
		m_Panel.Init_AtStart();
		m_Panel.SetItems(m_Items_Zabor);
		yield return new WaitForSeconds(0.5f);
		m_Panel.StartMove(true);
	}

	IEnumerator IZaborItemsComplete()
	{
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(0.5f);
		m_Panel.SetItems(m_Items_Gvozdi);
		yield return new WaitForSeconds(0.5f);
		m_Panel.StartMove(true);
	}

	IEnumerator IGvozdiComplite()
	{
		m_Panel.StartMove(false);
		yield return new WaitForSeconds(0.5f);
		m_Panel.Init_AtStart();
		yield return new WaitForSeconds(0.5f);
		m_Hammer.Item_Move_On_Screen();
	}

	IEnumerator IHammerComplite()
	{
		// Counted here, taking 34 to 35 so the brush stage can end at 36.
		m_JobCounter++;
		m_Hammer.Item_Move_Off_Screen();
		yield return new WaitForSeconds(1f);
		for(int i=0; i<m_Gvozdi_masks.Length; i++)
		{
			m_Gvozdi_masks[i].enabled = true;
		}
		m_Brush_TargetCollider.SetActive(true);
		m_Brush.Item_Move_On_Screen();
	}

	IEnumerator IBrushComplite()
	{
		m_Brush.Item_Move_Off_Screen();
		yield return new WaitForSeconds(1f);
		UI_Manager.insta.but_Next.GetOn();
	}

	public override void NextButton()
	{
		UI_Manager.insta.but_BackToMenu.GetAway();
		UI_Manager.insta.but_Next.GetAway();
		StartCoroutine( INextGameDelayed() );
	}

	IEnumerator INextGameDelayed()
	{
		yield return new WaitForSeconds(time_finish);
		Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_5_3);
	}

	/// <summary>
	/// Hides every item group; the brush is reset instead of hidden.
	/// </summary>
	public override void DisableManager()
	{
		m_Saw.Obj.SetActive(false);
		m_Hammer.Obj.SetActive(false);
		m_Brush.Init_AtStart();
		for(int i=0; i<m_Items_Doski.Count; i++)
		{
			m_Items_Doski[i].Obj.SetActive(false);
		}
		for(int i=0; i<m_Items_Zabor.Count; i++)
		{
			m_Items_Zabor[i].Obj.SetActive(false);
		}
		for(int i=0; i<m_Items_Gvozdi.Count; i++)
		{
			m_Items_Gvozdi[i].Obj.SetActive(false);
		}
	}
}
