/*
 * Runs the seed stage. It starts the jerboa and the Lapa hand, and it scales a random free seed
 * whenever the player waits too long. IWaitForHelp waits f_Time_To_Help, calls RandomHelp and
 * restarts itself while jobs remain. Takes stop the timer, and drops and jobs restart it. When the
 * job counter equals the seed count the game ends with a salute and returns to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_4_3_manager : Game_Manager
{
    public G12_Lapa m_Lapa;
    public G31_Rabbit m_Jerboa;
    public Transform m_Seeds_parent;
    public TimeScale[] m_Seeds_Scale;

    public float f_Time_To_Help = 3;
    WaitForSeconds w_time_to_help;
    List<TimeScale> m_Seeds_temp = new List<TimeScale>();

    public override void Init()
    {
        base.Init();
        // The wait is built once from f_Time_To_Help and reused by each help cycle.
        w_time_to_help = new WaitForSeconds(f_Time_To_Help);
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Lapa.DefaultAllItems();
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        m_Jerboa.Spawn();
        yield return new WaitForSeconds(0.75f);
        m_Lapa.NextItem();
        yield return new WaitForSeconds(1f);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    IEnumerator IWaitForHelp()
    {
        yield return w_time_to_help;

        RandomHelp();

        if (m_JobCounter < m_Seeds_Scale.Length)
            StartCoroutine("IWaitForHelp");
    }

    void RandomHelp()
    {
        m_Seeds_temp.Clear();

        for (int i = 0; i < m_Seeds_Scale.Length; i++)
        {
            // Only seeds still under m_Seeds_parent count as unplaced and get help.
            if (m_Seeds_Scale[i].transf.parent == m_Seeds_parent)
            {
                m_Seeds_temp.Add(m_Seeds_Scale[i]);
            }
        }

        if (m_Seeds_temp.Count > 0)
        {
            // The random index spans 0 to count-1. With 3 seeds, a value of 0.7 gives 1.4, which
            // rounds to 1.
            int i = Mathf.RoundToInt(Random.value * (m_Seeds_temp.Count - 1));
            m_Seeds_temp[i].StartScale();
        }
    }

    public override void Event1_On_Screen()
    {
        if(m_JobCounter == 0)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
            StartCoroutine("IWaitForHelp");
        }
    }

    public override void ItemTaken()
    {
        StopCoroutine("IWaitForHelp");
    }

    public override void ItemFree()
    {
        StartCoroutine("IWaitForHelp");
    }

    public override void JobComplite()
    {
        base.JobComplite();

        if(m_JobCounter == m_Seeds_Scale.Length)
        {
            m_Jerboa.Happy();
            FinishGame();
            // Removes the item controller from input so no more seeds can be moved.
            InputClass.insta.RemoveController(Scene_Manager.insta.m_itemController);
        }
        else
        {
            // Stopping by name before starting keeps one timer running after each job.
            StopCoroutine("IWaitForHelp");
            StartCoroutine("IWaitForHelp");
        }
    }

    public override void FinishGame()
    {
        base.FinishGame();
        UI_Manager.insta.but_BackToMenu.GetAway();
        StartCoroutine(IFinishGame());
    }

    IEnumerator IFinishGame ()
    {
        yield return new WaitForSeconds(0.5f);
        Scene_Manager.insta.FinalSalut();
        // The salute plays after 0.5 seconds, and the back action follows time_finish later.
        yield return new WaitForSeconds(time_finish);
        BackButton();
    }
}
