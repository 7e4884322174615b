/*
 * Moves a pair of scissors that the player drops onto a contour, then cuts along that contour.
 * ItemFree checks the cut point against a target. On a hit it moves the item to the contour's
 * points one leg at a time. e_State records which leg was started, and On_Target_Position advances
 * i_Kontur_point. LateUpdate swings the blade only while m_enabled is set. After the last point
 * the manager's job counter is stored, and On_Resp compares against it so finished scissors are
 * not offered again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G42_Scissors : G_Following_Item
{
    public Transform m_Cut_Point;
    public Transform m_Blade;
    public ParticleSystem m_Dust_PS;

    /// <summary>
    /// x is the open angle used at start and after a cut. y is the other end of the swing, and Init
    /// stores the gap between them in f_Angle_offset.
    /// </summary>
    public Vector2 m_Angles = new Vector2(52, 5);
    float f_Angle_offset;
    public float f_CutSpeed = 250;
    public float f_cutting_Speed = 0.75f;

    G42_Kontur m_Kontur;
    int i_Kontur_point;
    public enum EState
    {
        none, toPoint0, toPoint2
    }

    EState e_State;

    public override void Init()
    {
        base.Init();
        m_Dust_PS.Stop();
        f_Angle_offset = m_Angles.x - m_Angles.y;
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_enabled = false;
        m_Kontur = null;
        m_Dust_PS.Stop();
        
        m_Blade.localRotation = Quaternion.Euler(new Vector3(0,0, m_Angles.x));
        // -1 clears any counter stored by a finished cut.
        i_Need_Jobs_Counter = -1;
    }

    public override void ItemCarriedOn()
    {
        base.ItemCarriedOn();
        m_Resp_Point = transf.position;
        b_mayTaken = true;
        EnableCollider(true);
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
    }

    public override void Taken()
    {
        base.Taken();
        Scene_Manager.insta.m_current_manager.ItemTaken();
        e_State = EState.none;
        m_enabled = false;
    }

    public override void ItemFree()
    {
        // The cut point, not the item's pivot, must lie over a target, and m_target is read right
        // after a successful Verify.
        if (Verify(m_Cut_Point.position))
        {
            m_Kontur = m_target.GetComponent<G42_Kontur>();
            i_Kontur_point = 0;
            e_State = EState.toPoint0;

            // The first leg's argument is the distance to point 0 capped at 0.5: 0.3 units away
            // gives 0.3, and 2 units away gives 0.5.
            StartCoroutine(I_Item_Move_To_Target_Position(m_Kontur.m_points[i_Kontur_point].position, Mathf.Min(0.5f, ((Vector2)transf.position - (Vector2)m_Kontur.m_points[i_Kontur_point].position).magnitude), transf.rotation));
        }
        else
        {
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override void On_Target_Position()
    {
        if (e_State == EState.toPoint0)
        {
            m_enabled = true;
            e_State = EState.toPoint2;

            m_Dust_PS.Play();

            i_Kontur_point++;
            SoundManager.insta.PlaySoundLoop(a_Work_Sound);
            // Later legs use distance times f_cutting_Speed, so a 2-unit leg with 0.75 gives 1.5.
            StartCoroutine(I_Item_Move_To_Target_Position(m_Kontur.m_points[i_Kontur_point].position, ((Vector2)transf.position - (Vector2)m_Kontur.m_points[i_Kontur_point].position).magnitude * f_cutting_Speed, transf.rotation));
        }
        else if (e_State == EState.toPoint2)
        {
            i_Kontur_point++;
            // An index equal to the point count means the last point was just reached. The blade
            // reopens, the effects stop, the job is reported and the resulting counter is kept.
            if (i_Kontur_point >= m_Kontur.m_points.Length)
            {
                m_Blade.localRotation = Quaternion.Euler(new Vector3(0, 0, m_Angles.x));
                m_enabled = false;
                e_State = EState.none;
                m_Dust_PS.Stop();
                SoundManager.insta.StopSoundLoop();
                Scene_Manager.insta.ItemPlaced(m_Kontur.transform.position, ESound.s_Magic_1);
                Scene_Manager.insta.m_current_manager.JobComplite();
                i_Need_Jobs_Counter = Scene_Manager.insta.m_current_manager.m_JobCounter;

                base.ItemFree();
            }
            else
            {
                StartCoroutine(I_Item_Move_To_Target_Position(m_Kontur.m_points[i_Kontur_point].position, ((Vector2)transf.position - (Vector2)m_Kontur.m_points[i_Kontur_point].position).magnitude * f_cutting_Speed, transf.rotation));
            }
        }
    }

    public override void On_Resp()
    {
        // A matching counter means this cut already finished, so b_mayTaken is left as it is.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
            return;

        b_mayTaken = true;
    }

    void LateUpdate()
    {
        if (!m_enabled)
            return;

        // PingPong runs from 0 up to the offset and back. With 52 and 5 the offset is 47, so the
        // blade swings between 52 and 5 degrees.
        m_Blade.localRotation = Quaternion.Euler(new Vector3(0, 0, m_Angles.x - Mathf.PingPong(Time.time * f_CutSpeed, f_Angle_offset)));
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("GameController"))
        {
            // Turning off both colliders keeps this from firing again while the scissors glide to
            // the collider plus m_Offset for 0.2 seconds.
            m_enabled = false;
            EnableCollider(false);
            col.enabled = false;
            StartCoroutine(IFollowToHand(col.transform.position));
        }
    }

    IEnumerator IFollowToHand(Vector2 _targetPos)
    {
        Vector3 pos1 = transf.position;
        Vector3 pos2 = new Vector3(_targetPos.x, _targetPos.y, transf.position.z) + m_Offset;

        for (float t = 0f;  t< 1;  t += Time.deltaTime / 0.2f)
        {
            transf.position = Vector3.Lerp(pos1, pos2, t);
            yield return null;
        }

        Scene_Manager.insta.m_current_manager.Taken();
    }
}
