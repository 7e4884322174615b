/*
 * Runs a wall scene as a series of jobs counted by m_JobCounter. Shuffled panel pieces are dropped
 * onto helpers. When the counter reaches 4, the new wall replaces the old one, the panel leaves
 * and the trowel comes on. At 5 the trowel's area is filled and the held item released, and
 * Event2_Off_Screen brings on the brush; at 6 the brush area is filled and, once that leaves the
 * screen, the scene switches. Complite routes signals from the painting tools, and ItemTaken and
 * ItemFree block and unblock the panel items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_5_2_1_manager : Game_Manager
{
    public G13_Panel_RightSide m_Panel;
    public GameObject m_Wall_old;
    public List<G_Following_Item> m_Items_Puzzles;
    public G_Helper[] m_Puzzle_Helpers;
    public GameObject m_Wall_new;
    public G51_Kelma m_Kelma;
    public G51_Brush m_Brush;

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Panel.m_GameManager = this;
        m_Panel.Init_AtStart();
        //
        RandomizePanelItems();
        for (int i = 0; i < m_Items_Puzzles.Count; i++)
        {
            m_Items_Puzzles[i].Obj.SetActive(false);
            m_Items_Puzzles[i].Helps_Off();
        }
        for (int i = 0; i < m_Puzzle_Helpers.Length; i++)
        {
            m_Puzzle_Helpers[i].Obj.SetActive(true);
        }
        // The panel receives the list in its shuffled order.
        m_Panel.SetItems(m_Items_Puzzles);
        //
        m_Wall_old.SetActive(true);
        m_Wall_new.SetActive(false);
        //
        m_Kelma.Init_AtStart();
        m_Brush.Init_AtStart();
    }

    private void RandomizePanelItems()
    {
        // Five random swaps rather than a full shuffle, and a swap may pick the same index twice.
        for (int i = 0; i < 5; i++)
        {
            // Rounding makes the two end indices half as likely as the others: with 5 items, index
            // 0 comes from values below 0.125 and index 4 from 0.875 up. The list needs at least
            // one item.
            int rnd1 = Mathf.RoundToInt(Random.value * (m_Items_Puzzles.Count - 1));
            int rnd2 = Mathf.RoundToInt(Random.value * (m_Items_Puzzles.Count - 1));
            G_Following_Item _item = m_Items_Puzzles[rnd1];
            m_Items_Puzzles[rnd1] = m_Items_Puzzles[rnd2];
            m_Items_Puzzles[rnd2] = _item;
        }
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        // Half a second before the panel slides in, then one more second before the item
        // controller starts.
        yield return new WaitForSeconds(0.5f);
        m_Panel.StartMove(true);
        yield return new WaitForSeconds(1f);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    public override void ItemTaken()
    {
        m_Panel.UnBlockItems(false);
    }

    public override void ItemFree()
    {
        m_Panel.UnBlockItems(true);
    }

    public override void Event2_Off_Screen()
    {
        // Counter 5 means the trowel's job is done, so the brush comes on; at 6 the scene
        // finishes.
        if (m_JobCounter == 5)
        {
            m_Brush.Item_Move_On_Screen();
        }
        else if (m_JobCounter == 6)
        {
            StartCoroutine("IFinish");
        }
    }

    public override void JobComplite()
    {
        base.JobComplite();
        //
        m_Panel.UnBlockItems(true);
        //
        if (m_JobCounter == 4)
        {   //puzzle compited
            for (int i = 0; i < m_Puzzle_Helpers.Length; i++)
            {
                m_Puzzle_Helpers[i].Obj.SetActive(false);
            }
            for (int i = 0; i < m_Items_Puzzles.Count; i++)
            {
                m_Items_Puzzles[i].Obj.SetActive(false);
            }
            m_Wall_new.SetActive(true);
            m_Wall_old.SetActive(false);
            //
            StartCoroutine("IPuzzlesComplited");
        }
        else if (m_JobCounter == 5)
        {
            Scene_Manager.insta.ItemPlaced(m_Wall_new.transform.position, ESound.s_Magic_1);
            // Covers the trowel's remaining cells, then releases the held item through the item
            // controller.
            m_Kelma.FillAll();

            Scene_Manager.insta.m_itemController.ItemFree();
        }
        else if (m_JobCounter == 6)
        {
            Scene_Manager.insta.ItemPlaced(m_Wall_new.transform.position, ESound.s_Magic_1);
            m_Brush.FillAll();

            Scene_Manager.insta.m_itemController.ItemFree();
        }
    }

    public override void Complite(string _string, bool _value)
    {
        if (_string == "kelma")
        {
            // False releases the held item, as the trowel does when its plaster runs out. True
            // means the tool has finished, so it moves off screen.
            if (!_value)
            {
                Scene_Manager.insta.m_itemController.ItemFree();
            }
            else
            {
                m_Kelma.Item_Move_Off_Screen();
            }
        }
        else if (_string == "valik")
        {
            if (!_value)
            {
                Scene_Manager.insta.m_itemController.ItemFree();
            }
            else
            {
                m_Brush.Item_Move_Off_Screen();
            }
        }
    }

    IEnumerator IPuzzlesComplited()
    {
        m_Panel.StartMove(false);
        //
        yield return new WaitForSeconds(0.75f);
        m_Kelma.Item_Move_On_Screen();
    }

    IEnumerator IFinish()
    {
        yield return new WaitForSeconds(1);
        // One second after the last tool leaves, the scene hands over to the next game.
        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_5_2_2);
    }

    public override void BackButton()
    {
        UI_Manager.insta.but_Next.GetAway();
        base.BackButton();
    }

    public override void DisableManager()
    {
        // The panel is reset before it is hidden, so the next run starts from its initial state.
        m_Panel.Init_AtStart();
        m_Panel.Obj.SetActive(false);
    }

}
