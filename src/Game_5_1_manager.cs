/*
 * Runs the cow stage from m_JobCounter. The cow walks in on reset, and the hay comes on screen as
 * the walk ends. Each eaten hay adds a job. While fewer than three jobs are done, picking up or
 * returning an item opens or closes the cow's mouth. At three jobs the bidons arrive; at six they
 * leave, the cow turns sad and the next button appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_5_1_manager : Game_Manager
{
    public G51_Cow m_Cow;
    public G51_Seno[] m_Senos;
    public G51_Bidon[] m_Bidons;

    bool b_Seno_on_screen;
    bool b_Bidons_on_screen;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0));
        m_Cow.Spawn();

        for (int i = 0; i < m_Senos.Length; i++)
            m_Senos[i].Init_AtStart();
        for (int i = 0; i < m_Bidons.Length; i++)
            m_Bidons[i].Init_AtStart();

        b_Seno_on_screen = false;
        b_Bidons_on_screen = false;
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        // The hay appears as the cow's walk ends, shifted by time_start. Item control starts after
        // one bidon activation delay, which is read from the first bidon.
        yield return new WaitForSeconds(m_Cow.m_Mover.f_move_time - time_start);
        for (int i = 0; i < m_Senos.Length; i++)
            m_Senos[i].Item_Move_On_Screen();
        yield return new WaitForSeconds(m_Bidons[0].f_Activated_speed);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    public override void Event1_On_Screen()
    {
        // Each help finger appears once: the hay hint before any job, and the bidon hint at three
        // jobs.
        if (!b_Seno_on_screen && m_JobCounter == 0)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
            b_Seno_on_screen = true;
        }
        else if (!b_Bidons_on_screen && m_JobCounter == 3)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
            b_Bidons_on_screen = true;
        }
    }

    public override void ItemTaken()
    {
        if (m_JobCounter >= 0 && m_JobCounter < 3)
            m_Cow.OpenMouth();
    }

    public override void ItemOnResp()
    {
        if (m_JobCounter >= 0 && m_JobCounter < 3)
            m_Cow.CloseMouth();
    }

    public override void JobComplite()
    {
        base.JobComplite();
        if (m_JobCounter == 3)
            for (int i = 0; i < m_Bidons.Length; i++)
                m_Bidons[i].Item_Move_On_Screen();
        else if (m_JobCounter == 6)
            StartCoroutine("IDelayedBidonsOff");
    }

    IEnumerator IDelayedBidonsOff()
    {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < m_Bidons.Length; i++)
            m_Bidons[i].Item_Move_Off_Screen();
        yield return new WaitForSeconds(m_Bidons[0].f_Activated_speed);
        m_Cow.Sad();

        yield return new WaitForSeconds(2f);
        UI_Manager.insta.but_Next.GetOn();
    }

    public override void Complite(string _string,bool _value)
    {
        // Only milking closes the mouth. Other reports, such as the cow's own completion, are
        // ignored.
        if (_string == "_milk")
            m_Cow.CloseMouth();
    }

    public override void NextButton()
    {
        UI_Manager.insta.but_BackToMenu.GetAway();
        UI_Manager.insta.but_Next.GetAway();
        StartCoroutine(INextGameDelayed());
    }

    IEnumerator INextGameDelayed()
    {
        yield return new WaitForSeconds(time_finish);
        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_5_2_0);
    }
}
