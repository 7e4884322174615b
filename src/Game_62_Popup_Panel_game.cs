/*
 * Runs a popup game where bugs appear in waves at random spawn points and the player taps them.
 * Spawn scales the panel in, and after f_prestart_time, IGenerate spawns one wave's count of bugs
 * spaced by f_middle_Bug_delay. Each tap on a ready bug calls KillBug. When a wave's count runs
 * out, KillBug clears the point flags and starts the next wave, or after the last wave it reports
 * the job complete.
 */
using System.Collections;
using UnityEngine;

public class Game_62_Popup_Panel_game : TouchReceiver
{
    public Game_62_Bugs_Manager m_Bugs_manager;
    Camera m_Camera;
    public TimeScale m_TimeScale;

    public Transform[] m_resp_points;
    /// <summary>
    /// Marks the points already used in the current wave.
    /// </summary>
    bool[] b_resp_enable;

    public int[] i_waves_bug_num;
    int i_current_wave;
    int i_current_bugs;

    public float f_prestart_time;
    /// <summary>
    /// This is the last point of the previous wave, which is excluded from every pick in the next
    /// wave.
    /// </summary>
    int i_last_resp = -1;
    public float f_middle_Bug_delay = 0.15f;

    WaitForSeconds w_bug_delay;
    public LayerMask m_BugMask;
    RaycastHit2D hitInfo;

    public ESound a_On_Sound = ESound.Panel_On_Screen;
    public ESound a_Off_Sound = ESound.Panel_Off_Screen;

    public override void Init()
    {
        base.Init();

        // One WaitForSeconds is built once and reused for every spawn gap.
        w_bug_delay = new WaitForSeconds(f_middle_Bug_delay);
        b_resp_enable = new bool[m_resp_points.Length];
        m_Camera = Camera.main;

        m_TimeScale.m_AutoDisable = false;
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        for (int i = 0; i < b_resp_enable.Length; i++)
        {
            b_resp_enable[i] = false;
        }

        m_TimeScale.m_AutoDisable = false;

        i_last_resp = -1;
        i_current_wave = 0;
    }

    public override void Spawn()
    {
        m_TimeScale.StartScale();
        if (Obj.activeSelf)
            SoundManager.insta.PlaySound(a_On_Sound, this);

        StartCoroutine(IDelayStart());
    }

    IEnumerator IDelayStart()
    {
        yield return new WaitForSeconds(f_prestart_time);
        StartCoroutine(IGenerate());
    }

    IEnumerator IGenerate()
    {
        int _last = -1;

        // The counter is set before spawning, so kills made while the wave is still appearing
        // count against it.
        i_current_bugs = i_waves_bug_num[i_current_wave];

        for (int i = 0; i < i_waves_bug_num[i_current_wave]; i++)
        {
            _last = GetFreeRespPoint();

            m_Bugs_manager.SpawnBug(m_resp_points[_last]);
            yield return w_bug_delay;
        }

        i_last_resp = _last;
    }

    int GetFreeRespPoint()
    {
        int _select = -1;

        while (true)
        {
            // Random.value * (n - 1), rounded, gives 0..n-1 with both ends half as likely. For
            // example, with n = 5, 0 comes only from [0, 0.5). The loop exits only on a free point
            // that is not i_last_resp, so a wave needs that many such points.
            int _index = Mathf.RoundToInt(Random.value * (b_resp_enable.Length-1));

            if (!b_resp_enable[_index] && _index != i_last_resp)
            {
                _select = _index;
                b_resp_enable[_index] = true;
                break;
            }
        }

        return _select;
    }

    void KillBug()
    {
        i_current_bugs--;

        if (i_current_bugs <= 0)
        {
            i_current_wave++;
            SoundManager.insta.PlaySound(ESound.s_Magic_1, this);

            if (i_current_wave < i_waves_bug_num.Length)
            {
                // The point flags are cleared for the new wave, but i_last_resp is kept.
                for (int i = 0; i < b_resp_enable.Length; i++)
                {
                    b_resp_enable[i] = false;
                }

                StartCoroutine(IDelayStart());
            }
            else
            {
                Scene_Manager.insta.m_current_manager.JobComplite();
            }
        }
    }

    public override void OnGesture(CGesture gesture)
    {
        base.OnGesture(gesture);


        if (!m_InZone)
            return;

        if (gesture.type == CGesture.EType.tap)
        {
            Vector2 _worldPos = m_Camera.ScreenToWorldPoint(gesture.startPoint);
            // A zero-direction cast of length 0.1 acts as a point test at the tap on the bug
            // layer.
            hitInfo = Physics2D.Raycast(_worldPos, Vector2.zero, 0.1f, m_BugMask);
            if (hitInfo)
            {
                G31_Bug _bug = hitInfo.transform.GetComponent<G31_Bug>();
                if (_bug != null)
                {
                    // Only a bug whose b_Ready is 1 is killed and counted.
                    if(_bug.b_Ready == 1)
                    {
                        _bug.Killed();
                        KillBug();
                    }
                }
            }
        }
    }
    
    public void DisablePanel()
    {
        SoundManager.insta.PlaySound(a_Off_Sound, this);
        m_TimeScale.m_AutoDisable = true;
        m_TimeScale.StartScale(false);
    }
}
