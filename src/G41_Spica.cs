/*
 * An ear of grain that sways until the item controller touches it. Each touch picks a random seed
 * still parented to the ear and flies it, spinning, to the basket's m_Point0 and then to a point
 * from GetPoint2. The seed is added to the basket's m_Childs, and the touch reports JobComplite.
 * Gestures are off while a seed drops and come back after the accelerator animation, until
 * i_max_seeds touches are used. Init stores each seed's local pose so Init_AtStart can reattach
 * and reset it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G41_Spica : G_Following_Item 
{
    public G33_Basket m_Busket;

    public SinRotate m_SinRot;
    public SinRotateAccelerator m_SinAccel;

    public Transform[] m_Seeds;
    private Vector3[] v_Seeds_resp_pos;
    private Vector3[] v_Seeds_resp_rot;
    private int i_seeds;

    private List<Transform> m_Seeds_temp = new List<Transform>();
    public Vector2 v_seed_drop_times = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// After this many touches b_OnGesture stays false, so with the default only two seeds ever
    /// leave the ear.
    /// </summary>
    private int i_max_seeds = 2;

    public override void Init()
    {
        base.Init();
        v_Seeds_resp_pos = new Vector3[m_Seeds.Length];
        v_Seeds_resp_rot = new Vector3[m_Seeds.Length];

        for (int i =0; i<v_Seeds_resp_pos.Length; i++)
        {
            v_Seeds_resp_pos[i] = m_Seeds[i].localPosition;
            v_Seeds_resp_rot[i] = m_Seeds[i].localRotation.eulerAngles;
        }
    }
    public override void Init_AtStart()
    {
        base.Init_AtStart();
        i_seeds = 0;
        for (int i =0; i<v_Seeds_resp_pos.Length; i++)
        {
            m_Seeds[i].SetParent(transf);
            m_Seeds[i].localPosition = v_Seeds_resp_pos[i];
            m_Seeds[i].localRotation = Quaternion.Euler(v_Seeds_resp_rot[i]);
        }
        EnableCollider(true);
        b_OnGesture = true;
        m_SinRot.Play();
    }

    public override void ItemControllerTouched()
    {
        b_OnGesture = false;
        m_SinAccel.Play();
        SoundManager.insta.PlaySound(a_Work_Sound, this);
        Scene_Manager.insta.m_itemController.m_follow_Item = null;
        SeedToBusket();
        Scene_Manager.insta.m_current_manager.JobComplite();
        StartCoroutine("IDelayedGestureEnabled");
    }

    /// <summary>
    /// The wait is the accelerator's f_time_work plus 0.05 s. i_seeds counts finished touches, so
    /// with a maximum of 2 the gesture comes back after the first touch only.
    /// </summary>
    IEnumerator IDelayedGestureEnabled()
    {
        yield return new WaitForSeconds(m_SinAccel.f_time_work + 0.05f);
        i_seeds++;
        if (i_seeds < i_max_seeds)
            b_OnGesture = true;
        
    }

    void SeedToBusket()
    {
        m_Seeds_temp.Clear();
        for (int i = 0; i < m_Seeds.Length; i++)
        {
            // Only seeds still attached to the ear are candidates, because dropped seeds are
            // reparented to the basket.
            if (m_Seeds[i].parent == transf)
                m_Seeds_temp.Add(m_Seeds[i]);
        }
        // Uses the same rounded Random.value index as G33_Basket.GetPoint2, and needs at least one
        // seed still attached.
        int v = Mathf.RoundToInt(Random.value * (m_Seeds_temp.Count - 1));
        StartCoroutine(ISeedToBusket(m_Seeds_temp[v]));
    }

    IEnumerator ISeedToBusket(Transform _seed)
    {
        _seed.SetParent(m_Busket.transf);
        m_Busket.m_Childs.Add(_seed);
        // Both bounds are ints, so the integer overload returns 270 to 359; the seed spins that
        // much in each of the two legs.
        float _angle = Random.Range(270, 360);
        // The seed's x and y are kept but its z is moved to the basket's depth, so the lerp runs
        // in the basket's plane.
        Vector3 pos1 = new Vector3(_seed.position.x, _seed.position.y, m_Busket.m_Point0.position.z);
        Quaternion rot1 = _seed.rotation;
        // The first leg's duration is the 2D distance times v_seed_drop_times.x; a seed 2 units
        // away takes 1 s at 0.5. At zero distance t becomes infinite after one frame and the seed
        // snaps into place.
        float _time = ((Vector2)_seed.position - (Vector2)m_Busket.m_Point0.position).magnitude * v_seed_drop_times.x;
        for (float t = 0; t < 1; t += Time.deltaTime / _time)
        {
            _seed.rotation = rot1 *Quaternion.Euler(new Vector3(0, 0, _angle * t));
            _seed.position = Vector3.Lerp(pos1, m_Busket.m_Point0.position, t);
            yield return null;
        }
        _seed.rotation = rot1 * Quaternion.Euler(new Vector3(0, 0, _angle));
        _seed.position = m_Busket.m_Point0.position;

        pos1 =  _seed.position;
        Vector3 pos2 = m_Busket.GetPoint2();
        rot1 = _seed.rotation;
        for (float t = 0; t < 1; t += Time.deltaTime / v_seed_drop_times.y)
        {
            _seed.rotation = rot1 * Quaternion.Euler(new Vector3(0, 0, _angle * t));
            _seed.position = Vector3.Lerp(pos1, pos2, t);
            yield return null;
        }
        _seed.rotation = rot1 * Quaternion.Euler(new Vector3(0, 0, _angle));
        _seed.position =  pos2;

        SoundManager.insta.PlaySound(a_Work_Sound_2, this);
        // Placement is reported at the basket's position with no sound, because a_Work_Sound_2 has
        // already played.
        Scene_Manager.insta.ItemPlaced(m_Busket.transf.position, ESound.s_None);
    }
}
