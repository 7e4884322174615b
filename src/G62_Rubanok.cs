using System.Collections;
using UnityEngine;

public class G62_Rubanok : G_Following_Item
{
    public SpriteRenderer m_Sprite;
    G62_Brevno m_Brevno;
    int i_current_line;

    bool b_from_right_to_left;

    Vector3 v_Mask_Start_Scale;
    Vector3 v_Mask_End_Scale;

    public G62_Shaving m_Shavings_Right;
    public G62_Shaving m_Shavings_Left;

    /// <summary>
    /// This is the largest vertical gap, in world units, allowed between the touch and the tool for
    /// a push to count.
    /// </summary>
    float f_Touch_Max_Offset = 0.25f;

    public override void Init_AtStart()
    {
        transf.position = m_Spawn_Point;
        m_Sprite.flipX = false;
        Obj.SetActive(false);
    }


    public override void On_Screen()
    {
        base.On_Screen();

        // Records where the tool arrived as its respawn point.
        m_Resp_Point = transf.position;

        b_mayTaken = true;
        EnableCollider(true);

        // Game_6_2_manager shows a hint finger for this event when its job counter is 1.
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
    }

    public override void ItemFree()
    {
        // Gestures are off during the move to the log. SetLine_Prms turns them back on.
        m_enabled = false;

        if (Verify(transf.position))
        {
            // m_target must carry a G62_Brevno with at least one line.
            m_Brevno = m_target.GetComponent<G62_Brevno>();
            i_current_line = 0;

            StartCoroutine(I_Item_Move_To_Target_Position(m_Brevno.m_Lines[0].m_Point1.position, f_follow_ToResp_speed, transf.rotation));
        }
        else
        {
            // On a failed drop, the base return is used and the scene manager is told.
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override void On_Resp()
    {
        base.On_Resp();

        // After the needed job count is reached, the tool leaves the screen. Otherwise it can be
        // picked up again.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {
            Item_Move_Off_Screen();
        }
        else
        {
            b_mayTaken = true;
        }
    }

    public override void On_Target_Position()
    {
        // Passing false makes Game_6_2_manager show hint finger 2.
        Scene_Manager.insta.m_current_manager.Complite("rubanok", false);

        SoundManager.insta.PlaySoundLoop(a_Work_Sound);
        // The loop is paused at once, so DrawLine resumes it with Play only while a push is valid.
        SoundManager.insta.m_Sound_Loop.Pause();

        SetLine_Prms();
    }

    void SetLine_Prms()
    {
        // The direction comes from the side of the line's start. For example, a start at x = 2
        // gives flipX false, which means right-to-left. Any start at x <= 0 flips the sprite and
        // pushes left-to-right.
        m_Sprite.flipX = m_Brevno.m_Lines[i_current_line].m_Point1.position.x > 0 ? false : true;
        b_from_right_to_left = !m_Sprite.flipX;

        if (b_from_right_to_left)
        {
            m_Shavings_Right.Init_AtStart();
            m_Shavings_Right.Obj.SetActive(true);
        }
        else
        {
            m_Shavings_Left.Init_AtStart();
            m_Shavings_Left.Obj.SetActive(true);
        }


        // The tool makes itself the item controller's follow item on the first line only.
        if (i_current_line == 0)
        {
            Scene_Manager.insta.m_itemController.m_follow_Item = this;
        }

        // The mask starts at zero width with y and z kept. The end scale restores the width cached
        // by CLine.Init.
        v_Mask_Start_Scale = new Vector3(0f, m_Brevno.m_Lines[i_current_line].m_Mask.localScale.y, m_Brevno.m_Lines[i_current_line].m_Mask.localScale.z);
        v_Mask_End_Scale = new Vector3(m_Brevno.m_Lines[i_current_line].f_Mask_scale,
                                       m_Brevno.m_Lines[i_current_line].m_Mask.localScale.y,
                                       m_Brevno.m_Lines[i_current_line].m_Mask.localScale.z);
        m_Brevno.m_Lines[i_current_line].m_Mask.localScale = v_Mask_Start_Scale;
        m_Brevno.m_Lines[i_current_line].m_Mask.gameObject.SetActive(true);

        m_enabled = true;
    }

    public override void OnGesture(CGesture gesture)
    {
        if (!m_enabled)
            return;

        // Lifting the finger pauses the sound but keeps the progress made so far.
        if (gesture.phase == TouchPhase.Ended || gesture.phase == TouchPhase.Canceled)
        {
            SoundManager.insta.m_Sound_Loop.Pause();
            return;
        }

        Vector3 _touchPos = Scene_Manager.insta.m_Camera.ScreenToWorldPoint(gesture.endPoint);
        _touchPos.z = transf.position.z;

        if (b_from_right_to_left)
        {
            //Right to left
            bool _condx = _touchPos.x <= transf.position.x;
            // The touch must lie ahead in the push direction and within f_Touch_Max_Offset
            // vertically. Otherwise the tool holds and the sound pauses.
            bool _condy = Mathf.Abs(_touchPos.y - transf.position.y) <= f_Touch_Max_Offset;

            if (_condx && _condy)
                DrawLine(_touchPos);
            else
                SoundManager.insta.m_Sound_Loop.Pause();
        }
        else
        {
            //Left to right
            bool _condx = _touchPos.x >= transf.position.x;
            bool _condy = Mathf.Abs(_touchPos.y - transf.position.y) <= f_Touch_Max_Offset;

            if (_condx && _condy)
                DrawLine(_touchPos);
            else
                SoundManager.insta.m_Sound_Loop.Pause();
        }
    }

    void DrawLine(Vector3 _touchPos)
    {
        if (!SoundManager.insta.m_Sound_Loop.isPlaying)
            SoundManager.insta.m_Sound_Loop.Play();

        float _distance_old = ((Vector2)m_Brevno.m_Lines[i_current_line].m_Point1.position - (Vector2)transf.position).magnitude;
        float _distance_new = ((Vector2)m_Brevno.m_Lines[i_current_line].m_Point1.position - (Vector2)_touchPos).magnitude;
        // Progress is a distance from the line start, eased toward the touch's distance and
        // divided by the line length. For example, with a length of 4, the tool at 1, the touch at
        // 3 and deltaTime 0.02: Lerp(1, 3, 0.04) = 1.08, so t = 0.27.
        float _t = Mathf.Clamp01(Mathf.Lerp(_distance_old, _distance_new, Time.deltaTime * 2) / m_Brevno.m_Lines[i_current_line].m_Distance);

        // The tool is placed on the segment by t, not at the touch, so it stays on the line.
        transf.position = Vector3.Lerp(m_Brevno.m_Lines[i_current_line].m_Point1.position,
                                         m_Brevno.m_Lines[i_current_line].m_Point2.position,
                                         _t);

        m_Brevno.m_Lines[i_current_line].m_Mask.localScale = Vector3.Lerp(v_Mask_Start_Scale, v_Mask_End_Scale, _t);

        if (b_from_right_to_left)
        {
            m_Shavings_Right.transf.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _t);
        }
        else
        {
            m_Shavings_Left.transf.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _t);
        }

        // At 0.95 the remainder finishes automatically. IEndCurrentLine clears m_enabled before
        // its first yield, so later touches cannot start it again.
        if (_t >= 0.95f)
        {
            StartCoroutine(IEndCurrentLine(_t));
        }
    }

    IEnumerator IEndCurrentLine(float _t)
    {
        SoundManager.insta.m_Sound_Loop.Pause();

        m_enabled = false;

        if (b_from_right_to_left)
        {
            m_Shavings_Right.transf.localScale = Vector3.one;
            m_Shavings_Right.Fall();
        }
        else
        {
            m_Shavings_Left.transf.localScale = Vector3.one;
            m_Shavings_Left.Fall();
        }

        // The rate is one full line per 0.1 s, so from 0.95 the rest takes about 0.005 s. The tool
        // and mask are then snapped exactly to the end.
        for (float t = _t; t < 1f; t += Time.deltaTime / 0.1f)
        {
            transf.position = Vector3.Lerp(m_Brevno.m_Lines[i_current_line].m_Point1.position,
                                         m_Brevno.m_Lines[i_current_line].m_Point2.position,
                                         t);

            m_Brevno.m_Lines[i_current_line].m_Mask.localScale = Vector3.Lerp(v_Mask_Start_Scale, v_Mask_End_Scale, t);
            yield return null;
        }
        transf.position = m_Brevno.m_Lines[i_current_line].m_Point2.position;
        m_Brevno.m_Lines[i_current_line].m_Mask.localScale = v_Mask_End_Scale;

        NextLine();
    }

    void NextLine()
    {
        i_current_line++;

        // Later lines start by sliding to their start point. After the last line, the job is
        // reported, the loop sound stops and the base release runs.
        if (i_current_line < m_Brevno.m_Lines.Length)
        {
            StartCoroutine("IToNextLine");
        }
        else
        {
            Scene_Manager.insta.m_current_manager.JobComplite();
            // x and y stay at the last line's end, and z goes back to the spawn depth.
            transf.position = new Vector3(transf.position.x, transf.position.y, m_Spawn_Point.z);

            SoundManager.insta.StopSoundLoop();

            base.ItemFree();
        }
    }

    IEnumerator IToNextLine()
    {
        Vector3 pos1 = transf.position;
        Vector3 pos2 = m_Brevno.m_Lines[i_current_line].m_Point1.position;
        // The slide takes 0.15 s and then snaps, and only then is the new line armed.
        for (float t = 0f; t < 1f; t += Time.deltaTime / 0.15f)
        {
            transf.position = Vector3.Lerp(pos1, pos2, t);

            yield return null;
        }
        transf.position = pos2;

        SetLine_Prms();
    }
}
