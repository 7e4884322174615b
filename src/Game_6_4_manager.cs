/*
 * Runs a gardening scene in which a seed bag, a shovel and a hose come on screen in turn; each
 * stage closes when m_JobCounter reaches 9, 18 or 27. Event1_On_Screen opens the next targets,
 * ItemOnResp sends a finished tool off screen once it is back at rest, and Event2_Off_Screen
 * records that and brings in the next tool half a second later. At 27 the bear is spawned, and two
 * seconds later it is made Happy and FinishGame runs.
 */
using UnityEngine;
using System.Collections;

public class Game_6_4_manager : Game_Manager {
	
	public G64_Pit[] m_Pits;

	public G64_Seed_Package m_Seed_Package;
	bool b_Seed_Package;

	public G64_Shovel m_Shovel;
	bool b_Shovel;

	public G64_Shlang m_Shlang;
	bool b_Shlang;

	public G64_Flower[] m_Flowers;


	public G31_Rabbit m_Bear;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

		for (int i = 0; i < m_Pits.Length; i++)
		{
			m_Pits[i].m_Collider.enabled = false;
		}
		for (int i = 0; i < m_Flowers.Length; i++)
		{
			m_Flowers[i].Obj.SetActive(false);
		}

		// These flags stop ItemOnResp from sending a tool off screen a second time after it has
		// left.
		b_Seed_Package = false;
		b_Shovel = false;
		b_Shlang = false;
    }

    #region ++++++ Game ++++++++

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }
    IEnumerator IActivate()
    {
        yield return new WaitForSeconds(0.5f);
        m_Seed_Package.Item_Move_On_Screen();

        yield return new WaitForSeconds(1f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    #region +++++Item Events+++++++
	public override void ItemOnResp()
	{
		// Only a tool whose stage is finished is sent away; one that returns to rest mid-stage
		// stays on screen.
		if(m_JobCounter == 9)
		{
			if(!b_Seed_Package) m_Seed_Package.Item_Move_Off_Screen();
		}
		else if(m_JobCounter == 18)
		{
			if(!b_Shovel) m_Shovel.Item_Move_Off_Screen();
		}
		else if(m_JobCounter == 27)
		{
			if(!b_Shlang) m_Shlang.Item_Move_Off_Screen();
		}
		
	}
    public override void Event1_On_Screen()
    {
        if(m_JobCounter == 9)
        {
            for (int i = 0; i < m_Pits.Length; i++)
            {
                m_Pits[i].m_Collider.enabled = true;
            }
        }
		else if(m_JobCounter == 18)
        {
            for (int i = 0; i < m_Flowers.Length; i++)
            {
                m_Flowers[i].Obj.SetActive(true);
            }

            Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
        }
    }
    public override void Event2_Off_Screen()
    {
        if (m_JobCounter == 9)
        {
            b_Seed_Package = true;
            StartCoroutine("IDelayerShovel");
        }
        if (m_JobCounter == 18)
        {
            b_Shovel = true;
            StartCoroutine("IDelayerShlang");
        }
        if (m_JobCounter == 27)
        {
            b_Shlang = true;
        }
        
    }
    #endregion

    #region ++++++JobComplite+++++++

    public override void JobComplite()
    {
        base.JobComplite();

        if(m_JobCounter == 27)
        {
            // If the hose is still held (its m_enabled is on between Taken and ItemFree), it is
            // released after 1 s; the bear's Happy and FinishGame follow at 2 s.
            StartCoroutine("IDelayedShlangComplited");
            StartCoroutine("IDelayerBear");
            m_Bear.Spawn();
        }


        
    }
    IEnumerator IDelayerShovel()
    {
        yield return new WaitForSeconds(0.5f);
        m_Shovel.Item_Move_On_Screen();
    }
    IEnumerator IDelayedShlangComplited()
    {
        yield return new WaitForSeconds(1f);
        if(m_Shlang.m_enabled)
        Scene_Manager.insta.m_itemController.ItemFree();
    }

    IEnumerator IDelayerShlang()
    {
        yield return new WaitForSeconds(0.5f);
        m_Shlang.Item_Move_On_Screen();
    }

    IEnumerator IDelayerBear()
    {
        yield return new WaitForSeconds(2f);
        m_Bear.Happy();
        FinishGame();
    }


    public override void FinishGame()
    {
        base.FinishGame();

        UI_Manager.insta.but_BackToMenu.GetAway();
        // The salute plays after 0.5 s, and BackButton runs time_finish seconds after that.
        StartCoroutine(IFinishGame());
    }
    IEnumerator IFinishGame()
    {
        yield return new WaitForSeconds(0.5f);
        Scene_Manager.insta.FinalSalut();
        yield return new WaitForSeconds(time_finish);
        BackButton();
    }


    #endregion



    #endregion


}
