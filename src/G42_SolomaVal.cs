/*
 * Controls a straw ball that rolls in from the side, is rolled by horizontal drags, and is then
 * revealed as a cut item. Spawn starts the mover and rotator. Complite arms the gestures and
 * registers the ball as the item controller's follow item. OnGesture moves the ball toward the
 * finger inside a fixed x window and counts every frame of movement. The counter lowers and
 * rescales the ball. Once enough frames are counted and the ball is near the rotator's zero x,
 * IBallMaked finishes the roll and reports "soloma" false. WorkComplite later plays the reveal and
 * reports "soloma" true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G42_SolomaVal : G_Following_Item
{
    public GameObject m_Icon;
    public GameObject m_Work;
    public GameObject m_Kontur;
    public GameObject m_Hided_Item;
    public SpriteRenderer m_Hided_item_render;
    public GameObject m_Cutted_Item;
    /// <summary>
    /// Remembers the cut item's local start so Init_AtStart and IHide_Hidden can return it there.
    /// </summary>
    Vector3 m_cutted_resp_pos;

    public MovePointToPoint m_Mover;
    public scr_Rotation_by_Distance m_Rotator;
    public Transform m_Ball_tr;

    public Vector3 v_ScaleStart;
    public Vector3 v_ScaleEnd;
    Vector3 gesturePoint;

    public Vector2 m_X_Slide_Range = new Vector2(-0.5f,0.5f);
    /// <summary>
    /// Number of moving gesture frames needed for full progress. Each frame adds one, however far
    /// the ball moved.
    /// </summary>
    public int m_need_cut_numbers = 300;
    public float f_Y_Down_Point = -0.5f;
    public float f_move_speed = 2f;
    public float f_Rotation_Speed = 10f;

    Camera m_Camera;
    int i_Slide = -1;
    Vector3 m_BallPoint;
    /// <summary>
    /// m_BallPointL, m_BallPointR and f_Y_down_delta are fixed by Complite from the position where
    /// the ball stopped.
    /// </summary>
    float m_BallPointL;
    float m_BallPointR;
    int  m_cut_numbers;
    float f_Y_down_delta;
    Transform m_Panel_parent;

    public AudioClip a_SolomaVal_Spawn;

    public override void Init()
    {
        base.Init();
        m_Camera = Camera.main;
          // Puts the mover's start just right of the right screen anchor, keeping its y and z, so
          // the ball rolls in from there.
          m_Mover.m_Point1.position = new Vector3(Scene_Manager.insta.m_AnchorRight.position.x + 0.25f, m_Mover.m_Point1.position.y, m_Mover.m_Point1.position.z);

        m_cutted_resp_pos = m_Cutted_Item.transform.localPosition;
    }

    public override void Init_AtStart()
    {
        i_Slide = -1;
        m_cut_numbers = 0;
        m_enabled = false;
        m_Ball_tr.rotation = Quaternion.identity;
        m_Icon.SetActive(false);
        m_Hided_Item.SetActive(false);
        m_Hided_item_render.color = Color.white;
        m_Cutted_Item.SetActive(false);
        m_Cutted_Item.transform.localPosition = m_cutted_resp_pos;
        m_Kontur.SetActive(false);
        m_Work.SetActive(true);
    }

    public override void ItemCarriedOn()
    {
        // Keeps the panel parent so On_Resp can put the ball back under it.
        m_Panel_parent = transf.parent;
        m_Resp_Point = transf.position;
        m_First_Resp_Point = m_Resp_Point;
        transf.SetParent(m_parent);
    }



    public override void Spawn()
    {
        transf.position = m_Mover.m_Point1.position;
        m_Ball_tr.localScale = v_ScaleStart;
        b_OnGesture = false;
        EnableCollider(false);
        Obj.SetActive(true);
        m_Mover.Play(true, false);
        m_Rotator.Rotation(true);

        SoundManager.insta.PlaySound(a_SolomaVal_Spawn, this);
    }

    /// <summary>
    /// Runs at most once per arming, because m_enabled is set at the end and checked here.
    /// </summary>
    public override void Complite()
    {
        if (m_enabled)
            return;

        b_OnGesture = true;
        EnableCollider(true);

        m_BallPoint = transf.position;
        // With a stop at x 1 and the default range, the ball may slide between 0.5 and 1.5.
        m_BallPointL = m_BallPoint.x + m_X_Slide_Range.x;
        m_BallPointR = m_BallPoint.x + m_X_Slide_Range.y;
        // Full vertical travel: stopping at y 1 with f_Y_Down_Point -0.5 gives -1.5.
        f_Y_down_delta = f_Y_Down_Point - m_BallPoint.y;

        Scene_Manager.insta.m_itemController.m_follow_Item = this;

        m_enabled = true;
    }

    public override void OnGesture(CGesture gesture)
    {
        if (!m_enabled)
            return;

        gesturePoint = m_Camera.ScreenToWorldPoint(gesture.endPoint);

        if (gesture.phase != TouchPhase.Ended && gesture.phase != TouchPhase.Canceled)
        {
            // Only a ball strictly inside the window reacts. Outside it, or on release, the loop
            // sound stops and i_Slide resets.
            if (transf.position.x > m_BallPointL)
            {
                if (transf.position.x < m_BallPointR)
                {
                    float f_dt = Time.deltaTime;

                    if (gesturePoint.x < transf.position.x && transf.position.x > m_BallPointL)
                    {
                        // i_Slide remembers the current direction, so the loop sound restarts only
                        // when the drag turns around.
                        if (i_Slide != 1)
                        {
                            SoundManager.insta.StopSoundLoop();
                            SoundManager.insta.PlaySoundLoop(a_Work_Sound);
                            i_Slide = 1;
                        }
                        Vector3 v_temp = transf.position;
                        // The step is a fraction of the gap: a gap of 1 with dt 0.02 and speed 2
                        // moves 0.04.
                        v_temp.x += (gesturePoint.x - v_temp.x) * f_dt * f_move_speed;

                        // A step that would pass the left limit is dropped, and it is not counted
                        // either.
                        if (v_temp.x >= m_BallPointL)
                        {
                            m_cut_numbers ++;

                            // Progress is capped at 1. With 150 of 300 it is 0.5, so with y 1 and
                            // delta -1.5 the ball sits at 0.25, halfway between the two scales.
                            float f_prc = Mathf.Min((float)m_cut_numbers / m_need_cut_numbers,1);

                            v_temp.y = m_BallPoint.y + f_Y_down_delta * f_prc;
                            transf.position = v_temp;
                            m_Ball_tr.localScale = Vector3.Lerp(v_ScaleStart, v_ScaleEnd, f_prc);
                        }
                    }
                    else if (gesturePoint.x > transf.position.x && transf.position.x < m_BallPointR)
                    {
                        if (i_Slide != 2)
                        {
                            SoundManager.insta.StopSoundLoop();
                            SoundManager.insta.PlaySoundLoop(a_Work_Sound_2);
                            i_Slide = 2;
                        }
                        Vector3 v_temp = transf.position;
                        v_temp.x += (gesturePoint.x - v_temp.x) * f_dt * f_move_speed;

                        if (v_temp.x <= m_BallPointR)
                        {
                            m_cut_numbers ++;

                            float f_prc = Mathf.Min((float)m_cut_numbers / m_need_cut_numbers, 1);

                            v_temp.y = m_BallPoint.y + f_Y_down_delta * f_prc;
                            transf.position = v_temp;
                            m_Ball_tr.localScale = Vector3.Lerp(v_ScaleStart, v_ScaleEnd, f_prc);
                        }
                    }
                    else if (gesturePoint.x == transf.position.x)
                    {
                        SoundManager.insta.StopSoundLoop();
                        i_Slide = -1;
                    }

                    if (m_cut_numbers >= m_need_cut_numbers)
                    {
                        // Finishing also needs the ball within 0.1 of the rotator's zero x.
                        // IBallMaked clears m_enabled before its first yield, so it starts only
                        // once.
                        if (Mathf.Abs(transf.position.x - m_Rotator.f_Zero_X_pos) <= 0.1f)
                                StartCoroutine("IBallMaked");
                    }
                    
                    return;
                }
            }

            SoundManager.insta.StopSoundLoop();
            i_Slide = -1;
        }
        else
        {
            SoundManager.insta.StopSoundLoop();
            i_Slide = -1;
        }
    }

    IEnumerator IBallMaked()
    {
        SoundManager.insta.StopSoundLoop();
        i_Slide = -1;
        m_enabled = false;
        b_OnGesture = false;
        m_Ball_tr.localScale = v_ScaleEnd;

        EnableCollider(false);

        Vector3 pos1 = transf.position;
        Vector3 pos2 = pos1;
        // Only x is corrected toward the rotator's zero, over 0.1 seconds, and it is then set
        // exactly.
        pos2.x = m_Rotator.f_Zero_X_pos;

        for (float t = 0f;  t < 1;  t += Time.deltaTime / 0.1f)
        {
            transf.position = Vector3.Lerp(pos1, pos2, t);
            yield return null;
        }

        transf.position = pos2;
        m_Rotator.Rotation(false);
        m_Ball_tr.rotation = Quaternion.identity;
        Scene_Manager.insta.m_itemController.m_follow_Item = null;
        // Hands control back: the follow item is cleared and the manager moves on to the next
        // tool.
        Scene_Manager.insta.m_current_manager.Complite("soloma", false);
    }

    public override void ItemFree()
    {
        SoundManager.insta.PlaySound(ESound.s_Item_To_Resp, this);
        // Shifts by m_Offset before the base release.
        transf.position += m_Offset;
        base.ItemFree();
    }

    public override void On_Resp()
    {
        transf.SetParent(m_Panel_parent);
        m_Cutted_Item.SetActive(false);
        m_Icon.SetActive(true);
        EnableCollider(false);
        b_mayTaken = false;
        // Reports to the manager as a take. At counters 1 and 3 in Game_4_2_manager this sends the
        // panel away and spawns the next ball.
        Scene_Manager.insta.m_current_manager.ItemTaken();
    }

    public override void WorkComplite()
    {
        m_Kontur.SetActive(false);
        m_Hided_Item.SetActive(true);
        m_Cutted_Item.SetActive(true);
        m_Work.SetActive(false);
        StartCoroutine("IHide_Hidden");
    }

    IEnumerator IHide_Hidden()
    {
        // The cut item slides to its parent's origin, keeping its own z.
        Vector3 _pos2 = new Vector3(0, 0, m_cutted_resp_pos.z);

        for (float t = 0f;  t<1;  t += Time.deltaTime / 0.75f)
        {
            // The hidden item fades out over 0.75 seconds while the cut item slides, then waits
            // 1.25 seconds before reporting.
            m_Hided_item_render.color = new Color(1, 1, 1, 1 - t);
            m_Cutted_Item.transform.localPosition = Vector3.Lerp(m_cutted_resp_pos, _pos2, t);
            yield return null;
        }

        m_Hided_item_render.color = new Color(1, 1, 1, 0);
        m_Cutted_Item.transform.localPosition = _pos2;
        m_Hided_Item.SetActive(false);

        yield return new WaitForSeconds(1.25f);

        Scene_Manager.insta.m_current_manager.Complite("soloma",true);
    }

    public override void DefaultParent()
    {
        base.DefaultParent();
        Obj.SetActive(false);
    }
}
