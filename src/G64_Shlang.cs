/*
 * Runs a draggable watering hose. While the hose is held, LateUpdate checks each frame whether its
 * water point lies over a Target collider carrying G64_Flower, and if so waters that flower once
 * per frame. The water animation and the looping sound start on the first frame over a flower, and
 * stop when the hose leaves it or is let go. b_has_flower tracks that change, so the animation and
 * sound are not restarted every frame.
 */
using UnityEngine;

public class G64_Shlang : G_Following_Item {

    
    public Transform m_Water_Point;
    Collider2D m_flower_collider;
    G64_Flower m_Flower;
    public SpriteObjAnimation m_Animator;
    bool b_has_flower;

    #region THING

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Animator.StopAnimation();
        m_Animator.gameObject.SetActive(false);
        transf.position = m_Spawn_Point;
    }

    public override void On_Screen()
    {
        base.On_Screen();

        m_Resp_Point = transf.position;
        b_mayTaken = true;
        b_has_flower = false;
        EnableCollider(true);
    }

    public override void Taken()
    {
        base.Taken();
        EnableCollider(false);
        m_flower_collider = null;
        // Taken turns watering in LateUpdate on, and ItemFree turns it off.
        m_enabled = true;
    }

    public override void ItemFree()
    {
        base.ItemFree();
        // Let go: the watering stops, with its water and sound if a flower was under it.
        m_enabled = false;
        if (b_has_flower)
        {
            m_Animator.StopAnimation();
            m_Animator.gameObject.SetActive(false);
            SoundManager.insta.StopSoundLoop();
        }
        b_has_flower = false;
    }

    #endregion

    void LateUpdate()
    {
        if (m_enabled)
        {
            if (VerifyFlower(m_Water_Point.position))
            {
                if (!b_has_flower)
                {
                    m_Animator.gameObject.SetActive(true);
                    m_Animator.PlayAnimation();
                    SoundManager.insta.PlaySoundLoop(a_Work_Sound);
                }
                // Touched runs on every frame of contact, so a flower needing 50 touches fills
                // after 50 frames, under a second at 60 frames per second.
                m_Flower.Touched();
                b_has_flower = true;                             
            }
            else
            {
                if (b_has_flower)
                {
                    m_Animator.StopAnimation();
                    m_Animator.gameObject.SetActive(false);
                    SoundManager.insta.StopSoundLoop();
                }
                b_has_flower = false;
            }
        }
    }

    bool VerifyFlower(Vector3 _ver_Point)
    {
        bool b = false;
        // With a zero direction the cast reports what lies at the point itself; the first hit on
        // m_RayMask decides.
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, m_RayMask);

        if (hitInfo)
        {
            if (hitInfo.collider == m_flower_collider)
            {
                b = true;
            }
            else if (hitInfo.collider.CompareTag("Target"))
            {
                m_Flower = hitInfo.collider.transform.GetComponent<G64_Flower>();
                b = true;
            }
        }

        return b;
    }

    public override void On_Resp()
    {
        base.On_Resp();
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {

        }
        else
        {
            b_mayTaken = true;
        }
    }


}
