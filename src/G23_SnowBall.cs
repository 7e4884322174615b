/*
 * Implements a snowball that rolls in from the right and grows while the player swipes it
 * sideways. Spawn puts it at the mover's first point, which Init sets just right of the right
 * anchor, and starts the move and the spin. Complite, on its first call while disabled, records
 * the rest point, the left and right limits and the vertical drop, and registers the ball as the
 * item controller's follow item. Each OnGesture step inside the limits adds to m_cut_numbers,
 * which drives the drop, scale and spin. At the target count near the mover's second point,
 * IGoToZeroPoint snaps the ball there and reports "snowball" complete.
 */
using UnityEngine;
using System.Collections;

public class G23_SnowBall : G_Following_Item 
    {
        public GameObject m_Icon;
        public GameObject m_Work;
        public MovePointToPoint m_Mover;
        public scr_Local_Rotation m_Rotator;
        public Transform m_Ball_tr;

        /// <summary>
        /// These offsets are added to the rest x to get the slide window: with rest x 2.0 and the
        /// defaults, the ball may move while strictly between 1.5 and 2.5.
        /// </summary>
        public Vector2 m_X_Slide_Range = new Vector2(-0.5f, 0.5f);
        /// <summary>
        /// This is the count of accepted slide steps needed for full growth; with 300, step 150
        /// gives lerp 0.5.
        /// </summary>
        public int m_need_cut_numbers = 300;
        /// <summary>
        /// Holds the world y the ball reaches at full growth; f_Y_down_delta turns it into an
        /// offset from the rest y.
        /// </summary>
        public float f_Y_Down_Point = -0.5f;

        public float f_move_speed = 2.0f;

        public float f_Rotation_Speed = 10.0f;

        public Vector3 v_ScaleStart;
        public Vector3 v_ScaleEnd;

        Vector3 gesturePoint;

        Camera m_Camera;
        Vector3 m_BallPoint;
        float m_BallPointL;
        float m_BallPointR;
        int m_cut_numbers;
        /// <summary>
        /// Values: -1 means not sliding, 1 means moving left with a_Work_Sound, 2 means moving
        /// right with a_Work_Sound_2. The loop sound is restarted only when this value changes.
        /// </summary>
        int i_Slide = -1;
        float f_Y_down_delta;
        /// <summary>
        /// Holds the parent from before ItemCarriedOn reparents the ball; On_Resp restores it.
        /// </summary>
        Transform m_Panel_parent;
        
        public override void Init()
            {
                base.Init();
                m_Camera = Camera.main;
                // Only x changes: the start point goes 0.25 units right of the right anchor.
                m_Mover.m_Point1.position = new Vector3(Scene_Manager.insta.m_AnchorRight.position.x + 0.25f, m_Mover.m_Point1.position.y, m_Mover.m_Point1.position.z);
            }

        public override void Init_AtStart()
            {
                i_Slide = -1;

                m_cut_numbers = 0;
                // While m_enabled is false, OnGesture ignores input and the next Complite runs its
                // setup branch.
                m_enabled = false;

                m_Ball_tr.rotation = Quaternion.identity;

                m_Icon.SetActive(false);
                m_Work.SetActive(true);
            }

        public override void ItemCarriedOn()
            {
                // The current parent is saved before reparenting to m_parent, and both respawn
                // points take the current position.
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

                // The collider stays off while the ball rolls in; Complite turns it back on.
                EnableCollider(false);

                Obj.SetActive(true);
                m_Mover.Play(true, false);
                m_Rotator.Rotation(true);
                SoundManager.insta.PlaySound(a_Work_Sound, this);
            }

        public override void Complite()
            {
                // Setup runs once; later calls do nothing until m_enabled is cleared again.
                if(!m_enabled)
                {
                    b_OnGesture = true;
                    EnableCollider(true);
                    m_BallPoint = transf.position;

                    m_BallPointL = m_BallPoint.x + m_X_Slide_Range.x;
                    m_BallPointR = m_BallPoint.x + m_X_Slide_Range.y;

                    // Example: f_Y_Down_Point -0.5 and rest y 0.3 give a delta of -0.8, so at full
                    // growth the ball sits at y -0.5.
                    f_Y_down_delta = f_Y_Down_Point - m_BallPoint.y;

                    m_Rotator.Rotation(false);

                    Scene_Manager.insta.m_itemController.m_follow_Item = this;

                    m_enabled = true;
                }
            }
        public override void OnGesture(CGesture gesture)
            {
                if(! m_enabled)
                {
                    return;
                }
                // Only the x of the converted world point is used, to decide the slide direction.
                gesturePoint = m_Camera.ScreenToWorldPoint(gesture.endPoint);
                if(gesture.phase != TouchPhase.Ended && gesture.phase != TouchPhase.Canceled)
                {
                    // Movement happens only while the ball is strictly inside the window; outside
                    // it, the sound stops and i_Slide resets.
                    if(transf.position.x > m_BallPointL && transf.position.x < m_BallPointR)
                    {
                        float delta = Time.deltaTime;

                        if(gesturePoint.x < transf.position.x)
                        {
                            if(transf.position.x > m_BallPointL)
                            {
                                if(i_Slide != 1)
                                {
                                    SoundManager.insta.StopSoundLoop();
                                    SoundManager.insta.PlaySoundLoop(a_Work_Sound);
                                    i_Slide = 1;
                                }

                                Vector3 pos = transf.position;
                                // Each step covers a fraction of the gap to the finger. With a gap
                                // of -1.0, a deltaTime of 0.02 and a speed of 2, the ball moves by
                                // -0.04.
                                pos.x += (gesturePoint.x - pos.x) * delta * f_move_speed;

                                // A step that would cross the left limit is dropped whole, so
                                // neither the position nor the count changes.
                                if(pos.x >= m_BallPointL)
                                {
                                    m_cut_numbers ++;

                                    // Example: count 60 of 300 gives lerp 0.2. The ball is then
                                    // 20% of the way down and 20% of the way from start scale to
                                    // end scale. The clamp holds growth at full once the count
                                    // passes the target.
                                    float lerp = Mathf.Min((float)m_cut_numbers / m_need_cut_numbers, 1.0f);

                                    pos.y = m_BallPoint.y + f_Y_down_delta * lerp;

                                    transf.position = pos;

                                    // Each accepted step turns the ball by f_Rotation_Speed
                                    // degrees, positive z when moving left and negative z when
                                    // moving right.
                                    m_Ball_tr.rotation *= Quaternion.Euler(new Vector3(0.0f, 0.0f, f_Rotation_Speed));

                                    m_Ball_tr.localScale = Vector3.Lerp(v_ScaleStart, v_ScaleEnd, lerp);
                                }
                            }
                        }
                        else if(gesturePoint.x > transf.position.x)
                        {
                            if(transf.position.x < m_BallPointR)
                            {
                                if(i_Slide != 2)
                                {
                                    SoundManager.insta.StopSoundLoop();
                                    SoundManager.insta.PlaySoundLoop(a_Work_Sound_2);
                                    i_Slide = 2;
                                }

                                Vector3 pos = transf.position;
                                pos.x += (gesturePoint.x - pos.x) * delta * f_move_speed;

                                if(pos.x <= m_BallPointR)
                                {
                                    m_cut_numbers ++;

                                    float lerp = Mathf.Min((float)m_cut_numbers / m_need_cut_numbers, 1.0f);

                                    pos.y = m_BallPoint.y + f_Y_down_delta * lerp;

                                    transf.position = pos;

                                    m_Ball_tr.rotation *= Quaternion.Euler(new Vector3(0.0f, 0.0f, -f_Rotation_Speed));

                                    m_Ball_tr.localScale = Vector3.Lerp(v_ScaleStart, v_ScaleEnd, lerp);
                                }
                            }
                        }
                        else if(gesturePoint.x == transf.position.x)
                        {
                            SoundManager.insta.StopSoundLoop();
                            i_Slide = -1;
                        }

                        // Completion needs both the full count and the ball within 0.1 of the
                        // mover's second point in x. IGoToZeroPoint clears m_enabled before its
                        // first yield, so later gestures return early and it does not start twice.
                        if(m_cut_numbers >= m_need_cut_numbers)
                        {
                            if(Mathf.Abs(transf.position.x - m_Mover.m_Point2.position.x) <= 0.1f)
                            {
                                StartCoroutine("IGoToZeroPoint");
                            }
                        }
                    }
                    else
                    {
                        SoundManager.insta.StopSoundLoop();
                        i_Slide = -1;
                    }
                }
                else 
                {
                    SoundManager.insta.StopSoundLoop();
                    i_Slide = -1;
                }
            }

        IEnumerator IGoToZeroPoint()
            {
                SoundManager.insta.StopSoundLoop();
                i_Slide = -1;

                m_enabled = false;
                b_OnGesture = false;

                m_Ball_tr.localScale = v_ScaleEnd;

                EnableCollider(false);

                Vector3 pos1 = transf.position;
                Vector3 pos2 = pos1;
                pos2.x = m_Mover.m_Point2.position.x;

                // Slides x to the second point over about 0.1 s. The loop stops before t reaches
                // 1, so the line after it sets the exact end position.
                for(float t = 0.0f; t < 1.0f; t += Time.deltaTime / 0.1f)
                {
                    transf.position = Vector3.Lerp(pos1, pos2, t);
                    yield return null;
                }
                transf.position = pos2;
                // The follow item is cleared before the manager hears "snowball", and the manager
                // then slides the panel back in.
                Scene_Manager.insta.m_itemController.m_follow_Item = null;
                Scene_Manager.insta.m_current_manager.Complite("snowball", true);
            }

        public override void ItemFree()
            {
                SoundManager.insta.PlaySound(ESound.s_Item_To_Resp, this);
                // Shifts the ball by m_Offset before the base release logic runs.
                transf.position += m_Offset;
                base.ItemFree();
            }

        public override void On_Resp()
            {
                // Restores the panel parent saved in ItemCarriedOn and swaps the work visual for
                // the icon. The manager's Taken then hides the panel and marks a ball as taken;
                // the ball can no longer be picked.
                transf.SetParent(m_Panel_parent);
                m_Work.SetActive(false);
                m_Icon.SetActive(true);
                Scene_Manager.insta.m_current_manager.Taken();
                EnableCollider(false);
                b_mayTaken = false;
            }

        public override void DefaultParent()
            {
                // After the base reset the ball is hidden; the manager calls this for every
                // snowball at job count 18.
                base.DefaultParent();
                Obj.SetActive(false);
            }
    }
