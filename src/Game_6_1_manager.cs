/*
 * Runs a bee level in stages. Bees come in three waves from m_Bee_Waves, and then m_Smoker, the
 * Sotas, the honey bucket, m_Banka and m_Bear are brought in one after another, ending with the
 * Next button. After base.JobComplite, JobComplite compares m_JobCounter with set values to start
 * each stage, and it updates the progress bar during the bee stage. Each m_Bee_Waves entry holds
 * two spawn arguments in x and y, and in z the job count that ends that wave. Event, Complite and
 * ItemCounter callbacks adjust hints, Sota pickability and the bee loop sound.
 */
using System.Collections;
using UnityEngine;

public class Game_6_1_manager : Game_Manager
{
    public Game_6_1_Bee_spawner m_Bee_Spawner;
    public g_11_ProgressBar m_Progress_Bar;
    public G61_Smoker m_Smoker;
    /// <summary>
    /// x and y go to m_Bee_Spawner.Spawn. z is the job count that ends the wave, and index 2's z is
    /// the total for the bee stage.
    /// </summary>
    public Vector3Int[] m_Bee_Waves;
    public G61_Sota[] m_Sotas;
    public G61_HonetBucket m_HoneyBucket;
    public Vector3 v_HoneyBucket_offset = Vector3.one;
    public G61_Banka m_Banka;

    /// <summary>
    /// x is the delay before the map zoom, and y is the zoom's duration, both in seconds.
    /// </summary>
    public Vector2 v_Ortho_timer = new Vector2(1f, 1f);
    public Transform m_Map_tr;
    public Vector3 v_Map_start_scale = Vector3.one;
    public Vector3 v_Map_honey_scale = new Vector3(1.2f, 1.2f, 1.2f);

    public G31_Rabbit m_Bear;

    /// <summary>
    /// Counts the bees currently flying, and it decides which loop sound plays.
    /// </summary>
    private int i_bee_counter;

    public AudioClip a_Bee_one;
    public AudioClip a_Bee_many;
    public AudioClip a_Honey_Flow;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0f));

        m_Progress_Bar.Init_AtStart();
        m_Smoker.Init_AtStart();
        m_HoneyBucket.Init_AtStart();

        m_Map_tr.localScale = v_Map_start_scale;

        i_bee_counter = 0;
    }

    public override void ActivateControl()
    {
        m_Playing = true;

        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        yield return new WaitForSeconds(0.25f);
        UI_Manager.insta.m_ProgressBar.GetOn();

        m_Bee_Spawner.Spawn(m_Bee_Waves[0].x, m_Bee_Waves[0].y);
        yield return new WaitForSeconds(1.5f);

        m_Smoker.Item_Move_On_Screen();
    }

    public override void Event1_On_Screen()
    {
        // At job 0, hint finger 0 is pointed at the first active bee. Then the follow item is
        // cleared and the item controller is reinitialized.
        if (m_JobCounter == 0)//Smoker On Screen
        {
            for (int i = 0; i < m_Bee_Spawner.m_Bees.Length; i++)
            {
                if (m_Bee_Spawner.m_Bees[i].Obj.activeSelf)
                {
                    m_Help_Fingers[0]._points[1] = m_Bee_Spawner.m_Bees[i].transf;
                    break;
                }
            }

            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);


            Scene_Manager.insta.m_itemController.m_follow_Item = null;
            Scene_Manager.insta.m_itemController.Initilization();
        }
    }

    public override void Event2_Off_Screen()
    {
        // This runs only once the job count has reached the bee stage's total.
        if (m_JobCounter == m_Bee_Waves[2].z)//All bees are leaved
        {
            StartCoroutine("IBeesComplite");
        }
    }

    IEnumerator IBeesComplite()
    {
        yield return new WaitForSeconds(0.25f);
        UI_Manager.insta.m_ProgressBar.GetAway();

        yield return new WaitForSeconds(0.75f);
        {
            //Hives start scale up
            for (int i = 0; i < m_Bee_Spawner.m_Hives.Length; i++)
            {
                // The hives scale up and blink first. One second later the Sotas appear and the
                // hives start taking gestures.
                m_Bee_Spawner.m_Hives[i].m_TimeScale.StartScale();
                m_Bee_Spawner.m_Hives[i].m_Blinker.Play();
            }
        }

        yield return new WaitForSeconds(1f);
        {
            for (int i = 0; i < m_Sotas.Length; i++)
            {
                m_Sotas[i].Obj.SetActive(true);
            }

            for (int i = 0; i < m_Bee_Spawner.m_Hives.Length; i++)
            {
                m_Bee_Spawner.m_Hives[i].b_OnGesture = true;
                m_Bee_Spawner.m_Hives[i].EnableCollider(true);
            }

            Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
        }
    }

    public override void JobComplite()
    {
        base.JobComplite();

        //Progress bar and bee spawner
        if (m_JobCounter >= 0 && m_JobCounter <= m_Bee_Waves[2].z)
        {
            //Progress bar
            m_Progress_Bar.SetValue(m_JobCounter / (float)m_Bee_Waves[2].z);
        }

        // Finishing each wave spawns the next one. If a wave's z equalled 15, 18 or 19, the
        // earlier branch would win.
        if (m_JobCounter == m_Bee_Waves[0].z)
        {
            //First bee wave
            m_Bee_Spawner.Spawn(m_Bee_Waves[1].x, m_Bee_Waves[1].y);
        }
        else if (m_JobCounter == m_Bee_Waves[1].z)
        {
            //Second bee wave
            m_Bee_Spawner.Spawn(m_Bee_Waves[2].x, m_Bee_Waves[2].y);
        }
        else if (m_JobCounter == m_Bee_Waves[2].z)
        {
            //Third bee wave
            StartCoroutine("IDelayedBeesComplited");
        }
        else if (m_JobCounter == 15)
        {
            StartCoroutine("IDelayedRoothsComplited");
        }
        else if (m_JobCounter == 18)
        {
            //Camera scale up
            StartCoroutine("ICameraScale");
        }
        else if (m_JobCounter == 19)
        {
            //Honey flow
            StartCoroutine("IHoneyEnd");
        }
    }

    public override void Complite(string _string, bool _value)
    {
        if (_string == "smoker" && _value)
        {
            //Smoker move off screen
            m_Smoker.Item_Move_Off_Screen();
        }
        if (_string == "sota")
        {
            // true makes only full Sotas pickable. false locks every Sota except those in
            // toBucket2.
            if (_value)
            {
                //Sota can be picking
                foreach (G61_Sota item in m_Sotas)
                {
                    if (item.m_state == G61_Sota.EState.full)
                        item.b_mayTaken = true;
                }
            }
            else
            {
                //Sota can't be picking
                foreach (G61_Sota item in m_Sotas)
                {
                    if (item.m_state != G61_Sota.EState.toBucket2)
                        item.b_mayTaken = false;
                }
            }
        }
    }



    //Fly bees sound
    public override void ItemCounter(int _num)
    {
        int _old_counter = i_bee_counter;
        i_bee_counter += _num;

        // For example, going from 2 bees to 1 stops the many-bee loop and plays the one-bee loop.
        // Going from 1 to 2 does the reverse, going from 3 to 2 changes nothing, and reaching 0
        // stops the loop.
        if (i_bee_counter == 1)//One bee is fly
        {
            if (_old_counter > 1)
            {
                //Stop many bee sound
                SoundManager.insta.StopSoundLoop();
            }

            if (_old_counter != 1)
            {
                //Play one bee sound
                SoundManager.insta.PlaySoundLoop(a_Bee_one);
            }
        }
        else if (i_bee_counter > 1)//Many bees are fly
        {
            if (_old_counter == 1)
            {
                //Stop one bee sound
                SoundManager.insta.StopSoundLoop();
            }
            if (_old_counter <= 1)
            {
                //Play many bees sound
                SoundManager.insta.PlaySoundLoop(a_Bee_many);
            }
        }
        else if (i_bee_counter == 0)//No bees fly
        {
            //Stop bees sound
            SoundManager.insta.StopSoundLoop();
        }
    }

    IEnumerator IDelayedBeesComplited()
    {
        yield return new WaitForSeconds(1.0f);
        // After the last wave, the held item is released only while m_Smoker is still enabled.
        if (m_Smoker.m_enabled)  Scene_Manager.insta.m_itemController.ItemFree();
    }

    IEnumerator IDelayedRoothsComplited()
    {
        yield return new WaitForSeconds(0.25f);
        m_HoneyBucket.Item_Move_On_Screen();

        yield return new WaitForSeconds(1.25f);
        for (int i = 0; i < m_Sotas.Length; i++)
        {
            m_Sotas[i].Activate();
        }

        yield return new WaitForSeconds(0.65f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[2]);
    }

    IEnumerator ICameraScale()
    {
        yield return new WaitForSeconds(v_Ortho_timer.x);

        m_Banka.Item_Move_On_Screen();

        Vector3 _pos1 = m_HoneyBucket.transf.position;
        Vector3 _pos2 = _pos1 + v_HoneyBucket_offset;
        // The bucket moves by v_HoneyBucket_offset while the map scales up. Both are then snapped
        // to their end values.
        for (float t = 0f; t < 1f; t += Time.deltaTime / v_Ortho_timer.y)
        {
            m_HoneyBucket.transf.position = Vector3.Lerp(_pos1, _pos2, t);
            m_Map_tr.localScale = Vector3.Lerp(v_Map_start_scale, v_Map_honey_scale, t);

            yield return null;
        }
        m_Map_tr.localScale = v_Map_honey_scale;
        m_HoneyBucket.transf.position = _pos2;

        yield return new WaitForSeconds(0.25f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[3]);
    }

    void StartHoney()
    {
        SoundManager.insta.PlaySoundLoop(a_Honey_Flow);
        m_HoneyBucket.HoneyFlow();
    }

    IEnumerator IHoneyEnd()
    {
        // Stops the loop sound before m_Banka leaves.
        SoundManager.insta.StopSoundLoop();
        yield return new WaitForSeconds(0.25f);

        m_Banka.Item_Move_Off_Screen();

        yield return new WaitForSeconds(v_Ortho_timer.x);

        m_Bear.Spawn();

        Vector3 _pos1 = m_HoneyBucket.transf.position;
        // Subtracting the same offset returns the bucket to where ICameraScale started it,
        // provided it was not moved in between.
        Vector3 _pos2 = _pos1 - v_HoneyBucket_offset;
        for (float t = 0f; t < 1f; t += Time.deltaTime / v_Ortho_timer.y)
        {
            m_HoneyBucket.transf.position = Vector3.Lerp(_pos1, _pos2, t);
            m_Map_tr.localScale = Vector3.Lerp(v_Map_honey_scale, v_Map_start_scale, t);
            yield return null;
        }
        m_Map_tr.localScale = v_Map_start_scale;
        m_HoneyBucket.transf.position = _pos2;

        yield return new WaitForSeconds(0.5f);

        m_Bear.Sad();
        yield return new WaitForSeconds(1f);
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
        // Waits time_finish seconds before switching to Game_6_2.
        yield return new WaitForSeconds(time_finish);

        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_6_2);
    }



    public override void BackButton()
    {
        UI_Manager.insta.but_Next.GetAway();
        UI_Manager.insta.m_ProgressBar.GetAway();

        base.BackButton();
    }
}
