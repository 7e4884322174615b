/*
 * Animates the cow: it walks in through m_Mover, then changes animator states when the stage
 * manager or the hay item calls it. Init_AtStart rebinds the animator and parks the cow at its
 * start point, and Spawn starts the walk. Timed coroutines chain animations, sounds and manager
 * callbacks. IDelayedEat blocks item input while the cow eats and then reports the job.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G51_Cow : GameObj_Base
{
    public Animator m_Animator;
    public MovePointToPoint m_Mover;
    public TimeScale m_Think_Bubble;
    public Transform m_Mouth;
    public AudioClip a_Move_sound,
    a_Cow_Eat_Seno_sound,
    a_Cow_Doika_sound,
    a_Muu_sound;
    public bool b_StartPossOffScreen = true;


    public override void Init()
    {
        base.Init();

        // The start point is placed 0.7 units past the right anchor, and walk time grows with
        // screen width. At a window aspect of 2.0 the factor is 1.77875 / 2, about 0.889, so a 2 s
        // walk becomes about 2.25 s.
        if (b_StartPossOffScreen)
        {
            float _targetAspect = 1.77875f;
            float _windowAspect = (float)Screen.width / (float)Screen.height;
            float _scaleheight = _targetAspect / _windowAspect;
            m_Mover.f_move_time /= _scaleheight;
            m_Mover.m_Point1.position = new Vector3(Scene_Manager.insta.m_AnchorRight.position.x + 0.7f, m_Mover.m_Point1.position.y, m_Mover.m_Point1.position.z);
        }
    }

    public override void Init_AtStart()
    {
        // Pending triggers are cleared and the animator is rebound to its default state, so the
        // cow starts each round fresh.
        m_Animator.StopPlayback();
        m_Animator.ResetTrigger("_walk");
        m_Animator.ResetTrigger("_idleHappy");
        m_Animator.ResetTrigger("_idleSad");
        m_Animator.ResetTrigger("_idleOpen");
        m_Animator.Rebind();

        transf.position = m_Mover.m_Point1.position;
        m_Think_Bubble.transf.localScale = Vector3.zero;
        m_Think_Bubble.Obj.SetActive(false);
    }

    public override void Spawn()
    {
        Obj.SetActive(true);
        m_Mover.Play(true, false);
        m_Animator.SetTrigger("_walk");
        SoundManager.insta.PlaySoundLoop(a_Move_sound);
    }

    public override void Complite()
    {
        SoundManager.insta.StopSoundLoop();
        m_Animator.SetTrigger("_idleHappy");
        Scene_Manager.insta.m_current_manager.Complite("_cow", true);
    }

    public void Sad()
    {
        StartCoroutine("ISad");
    }

    /// <summary>
    /// Shows the sad face after 0.25 s, then the thought bubble one second later.
    /// </summary>
    IEnumerator ISad()
    {
        yield return new WaitForSeconds(0.25f);
        m_Animator.SetTrigger("_idleSad");
        yield return new WaitForSeconds(1f);
        SoundManager.insta.PlaySound(ESound.s_Think_Cloud, this);
        m_Think_Bubble.StartScale();
    }

    public void OpenMouth()
    {
        m_Animator.SetTrigger("_idleOpen");
    }

    public void CloseMouth()
    {
        m_Animator.SetTrigger("_idleHappy");
    }

    public void Eating()
    {
        SoundManager.insta.PlaySound(a_Cow_Eat_Seno_sound, this);
        StartCoroutine("IDelayedEat");
    }

    IEnumerator IDelayedEat()
    {
        // Item input is blocked for the 2 s of eating, and the job counts only once the animation
        // ends.
        Scene_Manager.insta.m_itemController.b_Block = true;
        m_Animator.SetTrigger("_eat");
        yield return new WaitForSeconds(2f);
        m_Animator.SetTrigger("_idleHappy");
        Scene_Manager.insta.m_current_manager.JobComplite();
        Scene_Manager.insta.m_itemController.b_Block = false;
    }

    public void Doyka()
    {
        SoundManager.insta.PlaySound(a_Cow_Doika_sound, this);
        m_Animator.SetTrigger("_milk");
    }

    public void Muu()
    {
        StartCoroutine("IMuu");
    }

    IEnumerator IMuu()
    {
        m_Animator.SetTrigger("_idleOpen");
        SoundManager.insta.PlaySound(a_Muu_sound, this);
        yield return new WaitForSeconds(1.25f);
        m_Animator.SetTrigger("_idleHappy");
    }
}
