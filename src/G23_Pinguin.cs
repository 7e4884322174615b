/*
 * Moves a character along three points in m_points and reacts in two phases held in i_state.
 * Init_AtStart pins point 0 just left of the left anchor, aims the mover from point 0 to point 1
 * and hides the think bubble. Spawn starts that walk with a looping sound. Complite branches on
 * i_state: state 0 plays the happy-then-thinking sequence. GoHome sets state 1 and walks from
 * point 1 to point 2, so the next Complite finishes the game and hides the object.
 */
using UnityEngine;
using System.Collections;

public class G23_Pinguin : GameObj_Base 
    {
        public Animator m_Animator;
        public MovePointToPoint m_Mover;
        public Transform[] m_points;
        int i_state;
        public TimeScale m_Think_Bubble;
        public Transform m_Bubble;

        public AudioClip a_Move_Pinguin;
        public AudioClip a_GoHome_Pinguin;

        public override void Init_AtStart()
            {
                // Only x changes: it goes to 0.25 units left of the left anchor, and y and z stay
                // as placed.
                m_points[0].position = new Vector3(Scene_Manager.insta.m_AnchorLeft.position.x - 0.25f, m_points[0].position.y, m_points[0].position.z);

                m_Mover.m_Point1 = m_points[0];
                m_Mover.m_Point2 = m_points[1];
                transf.position = m_Mover.m_Point1.position;

                // Scale zero plus inactive keeps the bubble hidden until Thinking calls
                // StartScale.
                m_Think_Bubble.transf.localScale = Vector3.zero;

                // State 0 makes the next Complite take the thinking branch instead of finishing
                // the game.
                i_state = 0;
                m_Think_Bubble.Obj.SetActive( false );
            }

        public override void Spawn()
            {
                SoundManager.insta.PlaySoundLoop(a_Move_Pinguin);
                Obj.SetActive(true);
                m_Mover.Play(true, false);
                m_Animator.Rebind();
                m_Animator.SetTrigger("_walk");
            }

        public override void Complite()
            {
                SoundManager.insta.StopSoundLoop();
                // The coroutine is started by its name string, so renaming IToSad without updating
                // this string would break the call silently.
                if (i_state == 0)StartCoroutine("IToSad");
                else if(i_state == 1)
                {
                    Scene_Manager.insta.m_current_manager.FinishGame();
                    m_Animator.StopPlayback();
                    Obj.SetActive(false);
                }
            }

        /// <summary>
        /// Timeline: happy idle at once, bubble shown after 1 s, hidden 1.5 s later; each Thinking
        /// call also plays the cloud sound.
        /// </summary>
        IEnumerator IToSad()
            {
                m_Animator.SetTrigger("_idleHappy");

                yield return new WaitForSeconds(1f);
                Thinking(true);
                yield return new WaitForSeconds(1.5f);
                Thinking(false);
            }

        public void Thinking(bool _value)
            {
                SoundManager.insta.PlaySound(ESound.s_Think_Cloud, this);
                m_Think_Bubble.StartScale(_value);
            }

        public void GoHome()
            {
                // The state is set before the second walk starts, so the Complite that follows it
                // finishes the game instead of repeating the thinking sequence.
                i_state = 1;
                SoundManager.insta.PlaySoundLoop(a_GoHome_Pinguin);
                m_Animator.SetTrigger("_happy");

                StartCoroutine("IGoHome");
            }

        IEnumerator IGoHome()
            {
                // After 1.1 s the mover is re-aimed from point 1 to point 2 and replayed from
                // there.
                yield return new WaitForSeconds(1.1f);
                m_Mover.m_Point1 = m_points[1];
                m_Mover.m_Point2 = m_points[2];
                m_Mover.Play(true, false);
                m_Animator.SetTrigger("_walk");
            }
    }
