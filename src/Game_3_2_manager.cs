/*
 * Runs a scene in two phases. First, house parts are taken from a side panel; then a snow mound is
 * shoveled away. At five jobs the panel retracts, the snow mound fades in, the falling snow stops
 * and m_Lapa offers the next item. At six the rabbit cheers, and a respawn at six raises the
 * counter to seven and brings m_Lapa's hand back. The next item leaving the screen then shows the
 * Next button, which switches to Game_3_3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_3_2_manager : Game_Manager
{

	public G31_Rabbit m_Rabbit;
    public G13_Panel_RightSide m_Panel;
    public G12_Lapa m_Lapa;
    public List<G_Following_Item> m_Items_HouseParts;
    public ParticleSystem m_Snow_PS;
    public G32_SnowRooth m_SnowRooth;
    public G32_Shovel m_Shovel;

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Lapa.DefaultAllItems();
        m_Snow_PS.Play();
        m_Panel.m_GameManager = this;
        m_Panel.Init_AtStart();
        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0));
        // The parts are shuffled before they are hidden and handed to the panel, so their panel
        // order changes between runs.
        RandomizePanelItems();
        for (int i = 0; i < m_Items_HouseParts.Count; i++)
        {
            m_Items_HouseParts[i].Obj.SetActive(false);
            m_Items_HouseParts[i].Helps_Off();
        }
        m_Panel.SetItems(m_Items_HouseParts);
    }

    private void RandomizePanelItems()
    {
        G_Following_Item g;
        // Five random swaps, each of which may pick the same index twice, so some orders are
        // likelier than others.
        for (int r = 0; r < 5; r++)
        {
            int v0 = Mathf.RoundToInt(Random.value * (m_Items_HouseParts.Count - 1));
            int v1 = Mathf.RoundToInt(Random.value * (m_Items_HouseParts.Count - 1));
            g = m_Items_HouseParts[v0];
            m_Items_HouseParts[v0] = m_Items_HouseParts[v1];
            m_Items_HouseParts[v1] = g;
        }
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        m_Rabbit.Spawn();
        yield return new WaitForSeconds(1.5f);
        m_Panel.StartMove(true);
        yield return new WaitForSeconds(1);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    /// <summary>
    /// While fewer than five jobs are done, a take passes false to UnBlockItems, whereas ItemFree
    /// and JobComplite pass true.
    /// </summary>
    public override void ItemTaken()
    {
        if (m_JobCounter<5)
        {
            m_Panel.UnBlockItems(false);
        }
        else
            if (m_JobCounter == 5)
        {
            if (m_Lapa.m_need_Item == false)
                m_Lapa.VerifyHandOff();
        }
    }
    public override void ItemFree() 
    {
        m_Panel.UnBlockItems(true);
    
    }

    public override void Event1_On_Screen()
    {
        if (m_JobCounter == 5)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        }
    }
    public override void Event2_Off_Screen()
    {
        if (m_JobCounter == 7)
        {
            StartCoroutine("IDelayedFinish");
        }
    }

    public override void JobComplite()
    {
        base.JobComplite();
        m_Panel.UnBlockItems(true);

        if (m_JobCounter == 5)
        {
            StartCoroutine("IDealyedHouseComplited");
            m_Rabbit.Complite();
        }

        if (m_JobCounter == 6)
        {
            m_Rabbit.Happy();
            Scene_Manager.insta.ItemPlaced(m_SnowRooth.transf.position, ESound.s_Magic_1);
        }
    }

    IEnumerator IDealyedHouseComplited()
    {
        m_Panel.StartMove(false);
        // The mound spawns only after the panel finishes moving away. The snow then stops once the
        // mound has faded in: f_SpawnTime × layer count + 0.5 s, which is 2 s for three layers at
        // 0.5.
        yield return new WaitForSeconds(m_Panel.f_MoveTime + 0.05f);
        m_SnowRooth.Spawn();
        yield return new WaitForSeconds(m_SnowRooth.f_SpawnTime * m_SnowRooth.m_Renders.Length + 0.5f);
        m_Snow_PS.Stop();
        m_Lapa.NextItem();
    }

    public override void ItemOnResp()
    {
        // The counter is raised here rather than through JobComplite, which is what lets
        // Event2_Off_Screen's check for 7 start the finish.
        if(m_JobCounter== 6)
        {
            m_JobCounter++;
            StartCoroutine("IDelayedHand");
        }
    }

    IEnumerator IDelayedHand()
    {
        yield return new WaitForSeconds(0.5f);
        m_Lapa.GetHandOn(true);
    }

    public override void Taken()
    {
        m_Lapa.TakeItem(true);
    }

    IEnumerator IDelayedFinish()
    {
        yield return new WaitForSeconds(0.5f);
        UI_Manager.insta.but_Next.GetOn();
    }
    public override void NextButton() 
    {
        UI_Manager.insta.but_BackToMenu.GetAway();
        UI_Manager.insta.but_Next.GetAway();
        StartCoroutine(INextGameDelayed());
    }
    IEnumerator INextGameDelayed()
    {
        // The wait of time_finish seconds lets the buttons leave before the scene switches to
        // Game_3_3.
        yield return new WaitForSeconds(time_finish);
        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_3_3);
    }
}
