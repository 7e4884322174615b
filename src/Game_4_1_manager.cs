/*
 * Runs a scene where ears of grain drop seeds into a basket. Each G41_Spica touch reports one job.
 * At ten jobs, IWind removes the item controller from input, plays the wind, and tilts every spica
 * and the basket. It then spills the seeds in the basket's m_Childs onto the ground while spinning
 * them, turns the spicas back and shows Next, which switches to Game_4_2. DisableManager resets
 * each spica, reattaching its seeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_4_1_manager : Game_Manager
{

	public G12_Lapa m_Lapa;
    public G31_Rabbit m_Jerboa;
    public SpriteObjAnimation m_Wind;

    public G41_Spica[] m_Spicas;
    private float[] m_Spices_Z;
    public G33_Basket m_Basket;

    private Quaternion q_Seeds_rot;
    private Vector3[] v_Seeds_old_pos;
    private Vector3[] v_Seeds_new_pos;

    public AudioClip a_Wing_sound;
    public AudioClip a_Seeds_sound;

    /// <summary>
    /// Only x and z are read: x is the spica tilt angle in degrees and z is the length in seconds
    /// of each of the three wind phases.
    /// </summary>
    public Vector3 v_Angle_Z = new Vector3 (-20, 0, 1);
    public float f_Basket_Z_angle = -60;
    public Vector2 v_Seeds_Y = new Vector2(-0.68f, -0.73f);
    /// <summary>
    /// Built into q_Seeds_rot in Init and applied once per frame, so it is degrees per frame, not
    /// per second.
    /// </summary>
    public float f_Seeds_Rot_Speed = 10;

    public override void Init()
    {
        m_Spices_Z = new float[m_Spicas.Length];
        q_Seeds_rot = Quaternion.Euler(new Vector3(0, 0, f_Seeds_Rot_Speed));
        
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0));
        m_Lapa.DefaultAllItems();
        m_Wind.Obj.SetActive(false);
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        yield return new WaitForSeconds(0.5f);
        m_Jerboa.Spawn();

        yield return new WaitForSeconds(1);
        m_Lapa.NextItem();
        yield return new WaitForSeconds(1);
        Scene_Manager.insta.m_itemController.m_follow_Item = null;
        Scene_Manager.insta.m_itemController.Initilization();
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
    }

    public override void JobComplite()
    {
        base.JobComplite();
        if (m_JobCounter == 10)
        {
            StartCoroutine("IWind");
        }

    }

    IEnumerator IWind()
    {
        // Removing the controller first means no spica can be touched while the wind sequence
        // runs; it is not added back in this coroutine.
        InputClass.insta.RemoveController(Scene_Manager.insta.m_itemController);
        yield return new WaitForSeconds(1);
        m_Wind.PlayAnimation();
        SoundManager.insta.PlaySound(a_Wing_sound, this);

        for (int i = 0; i < m_Spicas.Length; i++)
        {
            m_Spicas[i].m_SinRot.Stop();
            // Each spica's current z angle is saved so the last phase can return it there. Its
            // sway is stopped now and restarted only after the return.
            m_Spices_Z[i] = m_Spicas[i].transf.eulerAngles.z;
        }
        for (float t = 0; t < 1; t += Time.deltaTime / v_Angle_Z.z)
        {
            // LerpAngle takes the shortest way round; from 350 to -20, that is 340, it turns just
            // 10 degrees.
            for (int i = 0; i < m_Spicas.Length; i++)
                m_Spicas[i].transf.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.LerpAngle(m_Spices_Z[i], v_Angle_Z.x, t)));
            m_Basket.transf.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.LerpAngle(0, f_Basket_Z_angle, t)));
            yield return null;
        }

        SoundManager.insta.PlaySound(a_Seeds_sound, this);
        for (int i = 0; i < m_Spicas.Length; i++)
            m_Spicas[i].transf.rotation = Quaternion.Euler(new Vector3(0, 0, v_Angle_Z.x));
        m_Basket.transf.rotation = Quaternion.Euler(new Vector3(0, 0, f_Basket_Z_angle));

        m_Jerboa.Sad();
        // rotate childs + random pos
        v_Seeds_old_pos = new Vector3[m_Basket.m_Childs.Count];
        v_Seeds_new_pos = new Vector3[m_Basket.m_Childs.Count];
        for (int i = 0; i < m_Basket.m_Childs.Count; i++)
        {
            // Each seed is detached from the tilted basket and aimed 0.5 units to the right, at a
            // random height between -0.73 and -0.68, keeping its z.
            m_Basket.m_Childs[i].SetParent(null);
            v_Seeds_old_pos[i] = m_Basket.m_Childs[i].position;
            v_Seeds_new_pos[i] = new Vector3(v_Seeds_old_pos[i].x + 0.5f, Random.Range(v_Seeds_Y.x, v_Seeds_Y.y), v_Seeds_old_pos[i].z);
        }

        // The seeds move over v_Angle_Z.z seconds while each gains another f_Seeds_Rot_Speed
        // degrees every frame.
        for (float t = 0; t < 1; t += Time.deltaTime / v_Angle_Z.z)
        {
            for (int i = 0; i < m_Basket.m_Childs.Count; i++)
            {
                m_Basket.m_Childs[i].rotation *= q_Seeds_rot;
                m_Basket.m_Childs[i].position = Vector3.Lerp(v_Seeds_old_pos[i], v_Seeds_new_pos[i], t);
            }


            yield return null;
        }

        // Only the spicas turn back to their saved angles; the basket stays tilted at
        // f_Basket_Z_angle.
        for (float t = 0; t < 1; t += Time.deltaTime / v_Angle_Z.z)
        {
            for (int i = 0; i < m_Spicas.Length; i++)
                m_Spicas[i].transf.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.LerpAngle(v_Angle_Z.x, m_Spices_Z[i], t)));
            yield return null;
        }
        for (int i = 0; i < m_Spicas.Length; i++)
        {
            m_Spicas[i].transf.rotation = Quaternion.Euler(new Vector3(0, 0, m_Spices_Z[i]));
            m_Spicas[i].m_SinRot.Play();
        }
        yield return new WaitForSeconds(0.5f);
        UI_Manager.insta.but_Next.GetOn();
    }

    public override void NextButton()
    {
        UI_Manager.insta.but_BackToMenu.GetAway();
        UI_Manager.insta.but_Next.GetAway();
        StartCoroutine(INextGameDelayed());
    }
    IEnumerator INextGameDelayed()
    {
        yield return new WaitForSeconds(time_finish);
        Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_4_2);
    }

    public override void DisableManager()
    {
        // The animator's playback is stopped only while the jerboa object is active.
        if (m_Jerboa.Obj.activeSelf)
            m_Jerboa.m_Animator.StopPlayback();
        for (int i = 0; i < m_Spicas.Length; i++)
            m_Spicas[i].Init_AtStart();
    }
}
