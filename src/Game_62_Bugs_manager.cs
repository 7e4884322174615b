/*
 * Keeps a pool of G31_Bug objects. Init initializes and hides each bug, and SpawnBug reuses the
 * first bug whose object is inactive.
 */
using UnityEngine;

public class Game_62_Bugs_Manager : GameObj_Base
{
    public G31_Bug[] m_bugs;

    public override void Init()
    {
        base.Init();

        for (int i = 0; i < m_bugs.Length; i++)
        {
            m_bugs[i].Init();
            m_bugs[i].Obj.SetActive(false);
        }
    }

    public override void Init_AtStart()
    {
        for (int i = 0; i < m_bugs.Length; i++)
        {
            m_bugs[i].Obj.SetActive(false);
        }
    }

    public void SpawnBug(Transform _spawnPoint)
    {
        for (int i = 0; i < m_bugs.Length; i++)
        {
            // When every bug is active, the call spawns nothing, so the pool needs at least as
            // many bugs as the largest wave.
            if(!m_bugs[i].Obj.activeSelf)
            {
                m_bugs[i].Spawn(_spawnPoint);
                break;
            }
        }
    }
}
