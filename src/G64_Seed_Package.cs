/*
 * Drives a draggable seed bag that plants seeds in earth holes. When the bag is let go, ItemFree
 * uses Verify to find the nearest Target marker under the bag's pivot whose type matches
 * e_NeedTarget, and sends the bag to that hole's bag point. On_Target_Position then runs
 * IDropSeedsToHole, which tips the bag, drops the seeds one by one, tips it back, completes the
 * hole and reports the job. m_Hole, set in ItemFree, carries the chosen hole into that coroutine.
 */
using UnityEngine;
using System.Collections;

public class G64_Seed_Package : G_Following_Item
{

    public Game_3_1_seeds_manager m_Seed_manager;
	public Transform m_Seeds_Point;
	G31_EarthHole m_Hole;
	
	public int i_Seed_Count = 3;
	public Transform m_Pivot_tr;
	public Vector2 v_Pivot_Z_angle = new Vector2(0, 65);
	public float f_RotateTime = 0.25f;

    #region THING
    
    public override void Init_AtStart()
    {
        base.Init_AtStart();
        transf.position = m_Spawn_Point;
    }

    public override void On_Screen()
    {
        ItemCarriedOn();

        m_Resp_Point = transf.position;
        b_mayTaken = true;
        EnableCollider(true);
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
    }

    public override void Taken()
    {
        base.Taken();
        SoundManager.insta.PlaySound(a_Work_Sound, this);
        Scene_Manager.insta.m_current_manager.ItemTaken();
        m_enabled = false;
    }

    public override void ItemFree()
    {
        if (Verify(m_Pivot_tr.position))
        {
			m_Hole = m_target.GetComponent<G31_EarthHole>();
			// Only a hole whose m_enabled is false takes seeds. Dropping on an enabled hole acts
			// like a miss: the bag goes back through base.ItemFree and the manager is told it was
			// freed.
			if (!m_Hole.m_enabled)
			{
				StartCoroutine(I_Item_Move_To_Target_Position(m_Hole.m_SeedPackage_Point.position, 0.25f, transf.rotation));
			}
			else
			{
				base.ItemFree();
            	Scene_Manager.insta.m_current_manager.ItemFree();
			}
        }
        else
        {
            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
    }

    public override bool Verify(Vector3 _ver_Point)
    {
        bool b = false;
        Collider2D[] hit = Physics2D.OverlapCircleAll(_ver_Point, 0.1f, m_RayMask);
        if (hit.Length > 0)
        {
            // 888 is a start distance larger than any overlap within the 0.1 radius, so the first
            // Target hit is always taken, and a nearer one after it replaces it.
            float nearestDist = 888f;
            int nearest = -1;
            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].CompareTag("Target"))
                {
                    float dist = ((Vector2)_ver_Point - (Vector2)hit[i].transform.position).magnitude;
                    if (dist < nearestDist)
                    {
                        nearest = i;
                        nearestDist = dist;
                    }
                }
            }
            // The nearest Target found decides.
            if (nearest >= 0)
            {
                m_target = hit[nearest].transform.GetComponent<scr_Target_Marker>();
                if (m_target != null)
                {
                    if (m_target.e_Target == e_NeedTarget)
                    {
                        b = true;
                    }
                }
            }
        }
        return b;
    }

    public override void On_Resp()
    {
        base.On_Resp();
        // Once the manager's job counter equals i_Need_Jobs_Counter, the bag stays untakable after
        // it returns to rest; before that it can be picked up again.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {

        }
        else
        {
            b_mayTaken = true;
        }
    }



    #endregion

    public override void On_Target_Position()
    {
		StartCoroutine("IDropSeedsToHole");
    }

	IEnumerator IDropSeedsToHole()
	{
		Quaternion rot1 = Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.x));
		// rot2 adds the y angle to the x angle about Z, so the default (0, 65) tips the pivot's
		// world rotation from 0 to 65 degrees, taking f_RotateTime seconds each way.
		Quaternion rot2 = rot1 * Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.y));

        float _f_t = 0;
        while (_f_t < 1f)
        {
            m_Pivot_tr.rotation = Quaternion.Lerp(rot1, rot2, _f_t);

            yield return 0;
            _f_t += Time.deltaTime / f_RotateTime;
        }
        m_Pivot_tr.rotation = rot2;

        for (int i = 0; i < i_Seed_Count; i++)
		{
            SoundManager.insta.PlaySound(a_Work_Sound_2, this);
            // Seed i starts at m_Seeds_Point, takes the depth of the hole's i-th seed point and
            // lands on that point, so the hole needs at least i_Seed_Count seed points. Each seed
            // waits f_SeedFallTime before the next one spawns.
            m_Seed_manager.SpawnSeed(
				new Vector3(m_Seeds_Point.position.x, m_Seeds_Point.position.y, m_Hole.m_seeds_Points[i].position.z),
				m_Hole.m_seeds_Points[i].position);
			yield return new WaitForSeconds(m_Seed_manager.f_SeedFallTime);
		}

        _f_t = 0;
        while (_f_t < 1f)
        {
            m_Pivot_tr.rotation = Quaternion.Lerp(rot2, rot1, _f_t);

            yield return 0;
            _f_t += Time.deltaTime / f_RotateTime;
        }
        m_Pivot_tr.rotation = rot1;

        m_Hole.Complite();
			
        Scene_Manager.insta.ItemPlaced(m_Hole.transf.position, ESound.s_Magic_1);
        Scene_Manager.insta.m_current_manager.JobComplite();

        // The bag is released only after the hole is completed and the job reported.
        base.ItemFree();
	}

}
