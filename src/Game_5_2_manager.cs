/*
 * A short stage: a help finger appears 0.5 s after control starts. StartGame plays a sound, blocks
 * control, hides both buttons and switches scene after time_finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_5_2_manager : Game_Manager
{
    public AudioClip a_Play_sound;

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
        StartCoroutine(INextGameDelayed());
    }

    IEnumerator INextGameDelayed()
    {
        SoundManager.insta.PlaySound(a_Play_sound, this);
        Scene_Manager.insta.BlockControlCollider(true);
        UI_Manager.insta.but_BackToMenu.GetAway();
        UI_Manager.insta.but_Next.GetAway();
        yield return new WaitForSeconds(time_finish);
        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_5_2_1);
    }

    public override void BackButton()
    {
        // The next button is hidden before the base back handling runs.
        UI_Manager.insta.but_Next.GetAway();
        base.BackButton();
    }
}
