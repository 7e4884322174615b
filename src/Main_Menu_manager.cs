/*
 * Main menu controller. It loops the bird sound from start-up and shows the UI once control is
 * activated. Play hides the UI, waits one second for it to leave and switches to the selection
 * section, while the exit, site and rate buttons hand off to YManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main_Menu_manager : Game_Manager
{
    public AudioClip a_Birds_sound;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        SoundManager.insta.PlaySoundLoop(a_Birds_sound);
    }

    public override void ActivateControl()
    {
        base.ActivateControl();

        Scene_Manager.insta.m_UI_manager.UI_GetOn();
    }

    public void PlayGame()
    {
        StartCoroutine("IPlayGame");
    }
    IEnumerator IPlayGame()
    {
        Scene_Manager.insta.m_UI_manager.UI_GetAway();

        yield return new WaitForSeconds(1f);

        Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Choose_Section);
    }

    public void ExitGame()
    {
        YManager.AppTryExit();
    }

    public void SiteLink()
    {
        YManager.OpenSite();
    }

    public void ScoreLink()
    {
        YManager.RateApp();
    }

    public void NoAdsButton()
    {
    }
}
