/*
 * Shows a tappable bug that flies in at a spawn point, becomes killable once its scale-in time has
 * passed, and shows a death visual before scaling away. b_Ready is the shared state: 0 before
 * readiness, 1 while killable, 2 after Killed. The popup panel only kills a bug that reads 1.
 */
using System.Collections;
using UnityEngine;

public class G31_Bug : GameObj_Base
{
    public BoxCollider2D m_Collider;
    public TimeScale m_time_scale;
    public Local_move m_localMove;
    public SpriteObjAnimation m_Fly_Animator;

    public GameObject g_Fly;
    public GameObject g_Die;

    public AudioClip a_Spawn;
    public AudioClip a_Kill;

    [HideInInspector]
    public int b_Ready;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        g_Fly.SetActive(false);
        g_Die.SetActive(false);

        // Auto-disable stays off for the scale-in and is switched on only in IKilled, just before
        // the scale-down.
        m_time_scale.m_AutoDisable = false;
        m_localMove.Stop();

        b_Ready = 0;
    }

    public void Spawn(Transform _spawn)
    {
        // m_Offset comes from the base class and is added to every spawn point.
        transf.position = _spawn.position + m_Offset;
        m_localMove.Spawn();

        g_Die.SetActive(false);
        g_Fly.SetActive(true);
        Obj.SetActive(true);
        m_Fly_Animator.PlayAnimation();

        m_time_scale.StartScale(true);

        SoundManager.insta.PlaySound(a_Spawn, this);
        StartCoroutine(I_Ready_for_Killing());
    }

    IEnumerator I_Ready_for_Killing()
    {
        // The wait uses the same m_TimeScale seconds as the scale-in. Taps before then hit a bug
        // still at 0, and the panel ignores them.
        yield return new WaitForSeconds(m_time_scale.m_TimeScale);
        b_Ready = 1;

        m_Collider.enabled = false;
        m_Collider.enabled = true;
    }

    public void Killed()
    {
        // b_Ready is set before the coroutine, so a second tap during the 0.25 s death delay
        // cannot count the bug twice.
        b_Ready = 2;

        StartCoroutine(IKilled());
    }

    IEnumerator IKilled()
    {
        m_localMove.Stop();

        g_Fly.SetActive(false);
        g_Die.SetActive(true);

        SoundManager.insta.PlaySound(a_Kill, this);

        yield return new WaitForSeconds(0.25f);
        m_time_scale.m_AutoDisable = true;
        m_time_scale.StartScale(false);       
    }
}
