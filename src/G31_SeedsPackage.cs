/*
 * Implements the draggable seed package. On release, Verify finds the nearest "Target" collider
 * around the pivot and accepts it only if its marker type equals e_NeedTarget. An accepted hole
 * that is still open receives the package. IDropSeedsToHole then tilts the pivot, drops
 * i_Seed_Count seeds through m_Seed_manager onto the hole's seed points, tilts back, completes the
 * hole and reports the job. Any other release returns the item through the base ItemFree and the
 * manager.
 */
using UnityEngine;
using System.Collections;

public class G31_SeedsPackage : G_Following_Item 
    {
        public Game_3_1_seeds_manager m_Seed_manager;
        public Transform m_Seeds_Point;
        public Transform m_Pivot_tr;

        public int i_Seed_Count = 3;
        public Vector2 v_Pivot_Z_angle = new Vector2(0.0f, 65.0f);
        public float f_RotateTime = 0.25f;

        G31_EarthHole m_Hole;
        public override void ItemCarriedOn()
            {
                base.ItemCarriedOn();
                // The respawn point becomes the current position. Event1_On_Screen lets the
                // manager show the help finger on the first job.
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
                // The package is disabled once held; the base class and the manager handle the
                // rest of the pickup.
                m_enabled = false;
            }

        public override void ItemFree()
            {
                if(Verify(m_Pivot_tr.position))
                {
                    // The hole's m_enabled means already filled, since Complite on the hole sets
                    // it. A filled hole sends the package back like a miss.
                    m_Hole = m_target.GetComponent<G31_EarthHole>();
                    if(! m_Hole.m_enabled)
                    {
                        // Moves to the hole's package point over 0.25 s, keeping the current
                        // rotation; On_Target_Position then starts the seed drop.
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
                bool _return = false;

                // Checks a circle of radius 0.1 around the point, limited to m_RayMask layers.
                Collider2D[] colliders = Physics2D.OverlapCircleAll(_ver_Point, 0.1f, m_RayMask);

                if(colliders.Length > 0)
                {
                    float dist = 888.0f;
                    int nearest = -1;
                    // Only colliders tagged Target compete; the one whose transform is nearest in
                    // 2D wins.
                    for(int i = 0; i < colliders.Length; i ++)
                    {
                        if(colliders[i].CompareTag("Target"))
                        {
                            float tmpDist = ((Vector2)_ver_Point - (Vector2)colliders[i].transform.position).magnitude;
                            if(tmpDist < dist)
                            {
                                nearest = i;
                                dist = tmpDist;
                            }
                        }
                    }
                    if(nearest >= 0)
                    {
                        // m_target keeps the nearest marker even when its type does not match, but
                        // the result is true only on a match; a missing marker also gives false.
                        m_target = colliders[nearest].transform.GetComponent<scr_Target_Marker>();

                        if(m_target != null)
                        {
                            if(m_target.e_Target == e_NeedTarget)
                            {
                                _return = true;
                            }
                        }
                    }
                }

                return _return;
            }

        public override void On_Resp()
            {
                base.On_Resp();
                // The package may be taken again only while the job count differs from
                // i_Need_Jobs_Counter.
                if(Scene_Manager.insta.m_current_manager.m_JobCounter != i_Need_Jobs_Counter)
                {
                    b_mayTaken = true;
                }
            }

        public override void On_Target_Position()
            {
                StartCoroutine("IDropSeedsToHole");
            }

        IEnumerator IDropSeedsToHole()
            {
                // rot1 is an absolute z angle and rot2 adds the y value on top, so the defaults
                // tilt the pivot from 0 to 65 degrees over f_RotateTime.
                Quaternion rot1 = Quaternion.Euler(new Vector3(0.0f, 0.0f, v_Pivot_Z_angle.x));
                Quaternion rot2 = rot1 * Quaternion.Euler(new Vector3(0.0f, 0.0f, v_Pivot_Z_angle.y));

                for(float t = 0.0f; t < 1.0f; t += Time.deltaTime / f_RotateTime)
                {
                    m_Pivot_tr.rotation = Quaternion.Lerp(rot1, rot2, t);
                    yield return null;
                }
                m_Pivot_tr.rotation = rot2;

                // i indexes the hole's m_seeds_Points, so a hole needs at least i_Seed_Count
                // points. Each seed starts at the package's x and y with the target's z, and the
                // loop waits one fall time between seeds.
                for(int i = 0; i < i_Seed_Count; i ++)
                {
                    SoundManager.insta.PlaySound(a_Work_Sound_2, this);
                    m_Seed_manager.SpawnSeed(new Vector3(m_Seeds_Point.position.x, m_Seeds_Point.position.y, m_Hole.m_seeds_Points[i].position.z), m_Hole.m_seeds_Points[i].position);
                    yield return new WaitForSeconds(m_Seed_manager.f_SeedFallTime);
                }

                Scene_Manager.insta.ItemPlaced(m_Hole.transf.position, ESound.s_Magic_1);

                for(float t = 0.0f; t < 1.0f; t += Time.deltaTime / f_RotateTime)
                {
                    m_Pivot_tr.rotation = Quaternion.Lerp(rot2, rot1, t);
                    yield return null;
                }
                m_Pivot_tr.rotation = rot1;

                // Completing the hole turns off its collider, so Verify no longer finds it. Only
                // after that is the job counted and the package released.
                m_Hole.Complite();
                Scene_Manager.insta.m_current_manager.JobComplite();

                base.ItemFree();
            }

        public void OnTriggerEnter2D(Collider2D col)
            {
                // Touching a GameController collider disables both colliders and releases the held
                // item. The manager's Taken then passes the package to m_Lapa.
                if(col.CompareTag("GameController"))
                {
                    m_enabled = false;
                    EnableCollider(false);
                    col.enabled = false;
                    b_mayTaken = false;
                    Scene_Manager.insta.m_itemController.ItemFree();
                    Scene_Manager.insta.m_current_manager.Taken();
                }
            }
    }
