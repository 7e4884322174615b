/*
 * Drives the mini-game house selection screen. ActivateControl turns on the house slider and
 * starts a self-restarting coroutine. Every two seconds it shakes a random house lying between the
 * scene's left and right anchors, never the same house twice in a row. A button press goes through
 * StartGame, which stops that loop, plays the chosen house's touch effects, waits one second and
 * switches to the first scene of the game with that number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Choose_House_manager : Game_Manager
{
    public MiniGame_House[] m_Minigames;
    public Slider_objects m_Slider;

    MiniGame_House m_last_random;

    /// <summary>
    /// Reused buffer, cleared on each pass, that holds the houses currently between the two
    /// anchors.
    /// </summary>
    List<MiniGame_House> m_minigames_temp = new List<MiniGame_House>();

    /// <summary>
    /// Cached so every pass of the random loop reuses one wait object.
    /// </summary>
    WaitForSeconds w_random_choose_delay = new WaitForSeconds(2f);

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        
        m_last_random = null;
    }

    public override void ActivateControl()
    {
        base.ActivateControl();

        m_Slider.Initilization();

        StartCoroutine("IRandomChoose");

        // The help finger appears until the global flag is set, and HelpFinger is what sets it.
        if (!Global.b_ChooseMenu_HelpFinger)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        }
    }

    public void StartGame(CButton_Prm _prm)
    {
        StartCoroutine("IStartGame", _prm._int);
    }
    IEnumerator IStartGame(int _game)
    {
        // Stops the shake loop by the same name it was started with, so no house shakes during the
        // transition.
        StopCoroutine("IRandomChoose");

        for (int i = 0; i < m_Minigames.Length; i++)
        {
            if (m_Minigames[i].i_number_game == _game)
            {
                m_Minigames[i].Touched();
                break;
            }
        }


        yield return new WaitForSeconds(1f);

        // Game numbers outside 1 to 6 still play the touch effects and the delay, but switch no
        // scene.
        if (_game == 1)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_1_1);
        else if (_game == 2)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_2_1);
        else if (_game == 3)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_3_1);
        else if (_game == 4)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_4_1);
        else if (_game == 5)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_5_1);
        else if (_game == 6)
            Scene_Manager.insta.SwitchScene(this.gameObject, Scene_Manager.insta.m_Game_6_1);
    }


    void HelpFinger()
    {
        Global.b_ChooseMenu_HelpFinger = true;
    }


    IEnumerator IRandomChoose()
    {
        yield return w_random_choose_delay;

        // IMove clears m_enabled while the slider moves, so no house is picked during a slide.
        if (m_Slider.m_enabled)
        {
            m_minigames_temp.Clear();

            for (int i = 0; i < m_Minigames.Length; i++)
            {
                if(m_Minigames[i].transf.position.x > Scene_Manager.insta.m_AnchorLeft.position.x)
                {
                    if(m_Minigames[i].transf.position.x < Scene_Manager.insta.m_AnchorRight.position.x)
                    {
                        m_minigames_temp.Add(m_Minigames[i]);
                    }
                }
            }

            // At least two candidates are required, because with a single candidate that was also
            // the last pick the do-while below could never exit. For example, with 3 candidates
            // Random.value * 2 rounds to 0, 1 or 2, and the end indices come up half as often as
            // the middle one.
            if (m_minigames_temp.Count > 1)
            {
                int _random_minigames;

                do
                {
                    _random_minigames = Mathf.RoundToInt(Random.value * (m_minigames_temp.Count - 1));
                }
                while (m_minigames_temp[_random_minigames] == m_last_random);

                m_last_random = m_minigames_temp[_random_minigames];
                m_minigames_temp[_random_minigames].Shake();
            }
        }

        // The loop runs by restarting itself by name, which is what lets
        // StopCoroutine("IRandomChoose") end it.
        StartCoroutine("IRandomChoose");
    }
}
