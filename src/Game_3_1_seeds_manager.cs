/*
 * A fixed pool of G31_Seed objects, all hidden at start. SpawnSeed passes both points and
 * f_SeedFallTime to Spawn on the first seed whose object is inactive.
 */
using UnityEngine;

public class Game_3_1_seeds_manager : GameObj_Base
{
	
	public G31_Seed[] m_Seeds;
    public float f_SeedFallTime = 1f;
    public Game_3_1_seeds_manager()
    {

    }
    public override void Init_AtStart()
    {
        for (int i = 0; i < m_Seeds.Length; i++)
            m_Seeds[i].Obj.SetActive(false);
    }

    public void SpawnSeed(Vector3 _point1, Vector3 _point2)
    {
        for (int i = 0; i < m_Seeds.Length; i++)
        {
            // When every seed is active the call does nothing, so the pool size caps how many
            // seeds can be out at once.
            if (m_Seeds[i].Obj.activeSelf==false)
            {
                m_Seeds[i].Spawn(_point1,_point2, f_SeedFallTime);
                break;
            }
        }
    }

}
