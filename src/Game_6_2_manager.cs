/*
 * Runs a level that first shows the bug-tapping popup panel and then hands the player G62_Rubanok.
 * StartGame spawns the panel after 0.5 s and initializes it after its scale-in time. When
 * m_JobCounter reads 1, the panel is removed from input and hidden, and the Rubanok comes on
 * screen. When it reads 2, the Rubanok's off-screen event switches to Game_6_3.
 */
using System.Collections;
using UnityEngine;

public class Game_6_2_manager : Game_Manager
{
    public Game_62_Popup_Panel_game m_PanelPopup;
    public G62_Rubanok m_Rubanok;
    public AudioClip a_Start_sound;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        m_PanelPopup.gameObject.SetActive(false);
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        yield return new WaitForSeconds(0.5f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
    }

    public override void StartGame()
    {
        SoundManager.insta.PlaySound(a_Start_sound, this);
        StartCoroutine("IDelayedPopUpPanel");
    }

    IEnumerator IDelayedPopUpPanel()
    {
        yield return new WaitForSeconds(0.5f);
        m_PanelPopup.Spawn();

        // Waits the panel's m_TimeScale seconds, the same time each bug waits before becoming
        // killable.
        yield return new WaitForSeconds(m_PanelPopup.m_TimeScale.m_TimeScale);
        m_PanelPopup.Initilization();
    }

    public override void Event1_On_Screen()
    {
        if (m_JobCounter == 1)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
        }
    }

    public override void Event2_Off_Screen()
    {
        if (m_JobCounter == 2)
        {
            StartCoroutine("IRubanokComplited");
        }
    }

    public override void JobComplite()
    {
        base.JobComplite();

        if (m_JobCounter == 1)
        {
            StartCoroutine("IBugsKilled");
        }
    }

    public override void Complite(string _string, bool _value)
    {
        if (_string == "rubanok")
        {
            if (!_value)
            {
                // false is sent when the Rubanok reaches the log, and this shows hint finger 2.
                Fingers_Manager.insta.StartFinger(m_Help_Fingers[2]);
            }
        }
    }

    IEnumerator IBugsKilled()
    {
        yield return new WaitForSeconds(1.25f);

        // The panel leaves input before it scales down, so late taps are not handled.
        InputClass.insta.RemoveController(m_PanelPopup);
        m_PanelPopup.DisablePanel();
        yield return new WaitForSeconds(1.25f);
        m_Rubanok.Item_Move_On_Screen();

        yield return new WaitForSeconds(1.15f);
        // The item controller is reset 1.15 s after the Rubanok starts moving on screen.
        Scene_Manager.insta.m_itemController.m_follow_Item = null;
        Scene_Manager.insta.m_itemController.Initilization();
    }

    IEnumerator IRubanokComplited()
    {
        yield return new WaitForSeconds(0.5f);

        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_6_3);
    }
}
