/*
 * Controls the rabbit character. Init scales the walk time to the screen aspect and places the
 * start point just left of the left anchor. Init_AtStart resets the animator and hides the think
 * bubble. Spawn, Complite, Sad and Happy fire animator triggers, with the matching sounds.
 */
using UnityEngine;
using System.Collections;

public class G31_Rabbit : GameObj_Base 
    {
        public Animator m_Animator;
        public MovePointToPoint m_Mover;
        public TimeScale m_Think_Bubble;
        public AudioClip a_Move_sound;
        public override void Init()
            {
                base.Init();
                // Example: a 4:3 screen has ratio 1.333, so power is about 1.334 and the walk time
                // shrinks to about 0.75 of its value. A 2:1 screen gives power 0.889 and a time
                // about 1.125 times longer.
                float standart_ratio = 1.77875f;

                float ratio = (float)Screen.width / (float)Screen.height;

                float power = standart_ratio / ratio;

                m_Mover.f_move_time /= power;

                // Only x changes: the start point goes 0.35 units left of the left anchor.
                m_Mover.m_Point1.position = new Vector3(Scene_Manager.insta.m_AnchorLeft.position.x - 0.35f, m_Mover.m_Point1.position.y, m_Mover.m_Point1.position.z);
            }
        public override void Init_AtStart()
            {
                // Clearing every trigger and rebinding keeps triggers set in an earlier round from
                // firing when the game restarts.
                m_Animator.ResetTrigger("_walk");
                m_Animator.ResetTrigger("_idleHappy");
                m_Animator.ResetTrigger("_idleSad");
                m_Animator.ResetTrigger("_happy");
                m_Animator.StopPlayback();
                m_Animator.Rebind();

                transf.position = m_Mover.m_Point1.position;

                m_Think_Bubble.transf.localScale = Vector3.zero;
                m_Think_Bubble.Obj.SetActive(false);
            }
        public override void Spawn()
            {
                Obj.SetActive(true);
                SoundManager.insta.PlaySoundLoop(a_Move_sound);
                m_Mover.Play(true, false);
                m_Animator.SetTrigger("_walk");
            }
        public override void Complite()
            {
                SoundManager.insta.StopSoundLoop();
                m_Animator.SetTrigger("_idleHappy");
            }

        public void Sad()
            {
                StartCoroutine("ISad");
            }

        /// <summary>
        /// Timeline: sad idle after 0.25 s, then 1 s later the cloud sound and the bubble grows.
        /// </summary>
        IEnumerator ISad()
            {
                yield return new WaitForSeconds(0.25f);
                m_Animator.SetTrigger("_idleSad");

                yield return new WaitForSeconds(1.0f);
                SoundManager.insta.PlaySound(ESound.s_Think_Cloud, this);
                m_Think_Bubble.StartScale();
            }
        public void Happy()
            {
                m_Animator.SetTrigger("_happy");
            }
    }
