/*
 * Keeps an animal in its happy idle animation. After a random wait between m_Muu_delay.x and
 * m_Muu_delay.y seconds, it fires the open trigger and plays the moo sound, then returns to idle
 * 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cow_start_screen : GameObj_Base
{
    public Animator     m_Animator;
    public AudioClip    m_Muu_sound;

    public Vector2 m_Muu_delay = new Vector2(2f, 3f);


    public override void Init_AtStart()
    {
        m_Animator.SetTrigger("_idleHappy");

        StartCoroutine("IMuu");
    }
    IEnumerator IMuu()
    {
        yield return new WaitForSeconds(Random.Range(m_Muu_delay.x, m_Muu_delay.y));

        m_Animator.SetTrigger("_idleOpen");

        SoundManager.insta.PlaySound(m_Muu_sound, this);

        yield return new WaitForSeconds(1.5f);

        m_Animator.SetTrigger("_idleHappy");

        // The coroutine is scheduled again only while the object is active, so deactivating the
        // object ends the loop.
        if (Obj.activeSelf && Obj.activeInHierarchy)
            StartCoroutine("IMuu");
    }
}
