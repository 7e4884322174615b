/*
 * A carried shovel that digs snow by itself once it is over a target. While the shovel is enabled
 * and not digging, LateUpdate checks whether m_Shovel_Point is over a target. When it finds one,
 * it caches the target's G32_SnowRooth and starts IDig. IDig swings m_Pivot_tr down and back,
 * plays the snow particles and touches the mound, then restarts itself until the manager's job
 * counter reaches i_Need_Jobs_Counter. A trigger hit from a collider tagged "GameController"
 * reports Taken to the manager and locks the shovel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G32_Shovel : G_Following_Item
{
    public Transform m_Shovel_Point;
    public ParticleSystem m_Snow_PS;
    private G32_SnowRooth m_Rooth;
    public Transform m_Pivot_tr;
    private bool b_Dig;
    /// <summary>
    /// x is the rest angle and y is an offset applied on top of it, so with the defaults the pivot
    /// swings from 0 to -40 degrees.
    /// </summary>
    public Vector2 v_Pivot_Z_angle = new Vector2(0, -40);
    public float f_RotateTime = 0.15f;
    private int i_frame_counter;
    /// <summary>
    /// The first target check waits until this many enabled, non-digging LateUpdate frames have
    /// passed; nothing here resets the counter, so later checks run every such frame.
    /// </summary>
    private int i_frame_counter_max = 10;
    public override void ItemCarriedOn()
    {
        base.ItemCarriedOn();
        // The respawn point is wherever the shovel is when it is carried on, not its scene start
        // position.
        m_Resp_Point = transf.position;
        b_mayTaken = true;
        b_Dig = false;
        m_Snow_PS.Stop();
        EnableCollider(true);
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
    }
    public override void Taken()
    {
        base.Taken();
        EnableCollider(false);

        Scene_Manager.insta.m_current_manager.ItemTaken();
        m_enabled = true;
    }
    public override void On_Resp()
    {
        base.On_Resp();
        // If enough jobs are already done, any running dig chain is stopped by its string name and
        // the shovel can no longer be taken; otherwise it waits disabled to be taken again.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter>= i_Need_Jobs_Counter)
        {
            StopCoroutine("IDig");
            b_mayTaken = false;
        }
        else
        {
            m_enabled = false;
            b_mayTaken = true;
        }
    }

    public override void ItemFree() 
    {
        // Clearing b_Dig before freeing lets LateUpdate start a fresh dig once the shovel is
        // enabled again.
        b_Dig = false;
        m_enabled = false;
        base.ItemFree();
    }

    void LateUpdate ()
    {
        if (m_enabled && b_Dig==false)
        {
            i_frame_counter++;
            if (i_frame_counter>= i_frame_counter_max)
            {
                if (Verify(m_Shovel_Point.position) == true)
                {
                    b_Dig = true;
                    m_Rooth = m_target.GetComponent<G32_SnowRooth>();
                    StartCoroutine("IDig");
                }
            }
        }
	}

    IEnumerator IDig()
    {
        Quaternion rot1 = Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.x));
        Quaternion rot2 = rot1 * Quaternion.Euler(new Vector3(0 , 0, v_Pivot_Z_angle.y));
        SoundManager.insta.PlaySound(a_Work_Sound, this);
        // t grows by deltaTime/f_RotateTime, so each half of the swing takes about f_RotateTime
        // seconds (0.15 s by default), after which the rotation is snapped to the exact end pose.
        for (float t = 0; t < 1; t += Time.deltaTime/ f_RotateTime)
        {
            m_Pivot_tr.rotation = Quaternion.Lerp(rot1,rot2, t);
            yield return null;
        }
        m_Pivot_tr.rotation = rot2;
        m_Snow_PS.Play();
        for (float t = 0; t < 1; t += Time.deltaTime / f_RotateTime)
        {
            m_Pivot_tr.rotation = Quaternion.Lerp(rot2, rot1, t);
            yield return null;
        }
        m_Pivot_tr.rotation = rot1;

        // The mound gets exactly one Touched per full down-and-back swing.
        m_Rooth.Touched();

        // Restarting by string name keeps StopCoroutine("IDig") in On_Resp able to stop the chain,
        // and b_Dig stays true so LateUpdate never starts a parallel one.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter != i_Need_Jobs_Counter && m_enabled == true)
        {
            StartCoroutine("IDig");
        }
        else
            if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
            {
                // Calls the base version directly, so this class's ItemFree override, which clears
                // b_Dig and m_enabled, does not run here.
                base.ItemFree();
            }
    }
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("GameController"))
        {
            m_enabled = false;
            EnableCollider(false);
            col.enabled = false;
            b_mayTaken = false;
            Scene_Manager.insta.m_current_manager.Taken();
        }
    }
}
