/*
 * A snow mound built from stacked sprite layers. Spawn fades the layers in one after another. Each
 * Touched call then thins the layers from m_Renders[2] down to m_Renders[0], three touches per
 * layer, and the ninth touch reports JobComplite to the current manager. The touch count is reset
 * only by Spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G32_SnowRooth : GameObj_Base 
{
    public SpriteRenderer[] m_Renders;
    public float f_SpawnTime = 0.5f;
    private int i_touch_counter;

    /// <summary>
    /// Every layer starts hidden and fully transparent, and the whole object is inactive until
    /// Spawn.
    /// </summary>
    public override void Init_AtStart()
    {
        for (int i =0; i<m_Renders.Length;i++)
        {
            m_Renders[i].gameObject.SetActive(false);
            m_Renders[i].color = new Color(1, 1, 1, 0);
        }
        Obj.SetActive(false);
    }

    public override void Spawn()
    {
        i_touch_counter = 0;
        Obj.SetActive(true);
        StartCoroutine("ISpawn");
    }

    /// <summary>
    /// The layers fade in one at a time, each over f_SpawnTime, so the full spawn lasts about
    /// f_SpawnTime × m_Renders.Length; for three layers at 0.5 s that is 1.5 s, which
    /// Game_3_2_manager waits for.
    /// </summary>
    IEnumerator ISpawn()
    {

        for (int i = 0; i < m_Renders.Length; i++)
        {
            m_Renders[i].gameObject.SetActive(true);
            for (float t = 0; t < 1; t += Time.deltaTime/ f_SpawnTime)
            {
                m_Renders[i].color = new Color(1, 1, 1, t);
                yield return null;
            }
            m_Renders[i].color = new Color(1, 1, 1, 1);
        }
        
    }

    /// <summary>
    /// Touches 1–3 step layer 2 to alpha 0.66, then 0.33, then hidden; touches 4–6 do the same to
    /// layer 1 and touches 7–9 to layer 0. At least three renderers are required, and touches after
    /// the ninth change nothing.
    /// </summary>
    public override void Touched()
    {
        i_touch_counter++;

        //1
        if (i_touch_counter == 1)
        {
            m_Renders[2].color = new Color(1, 1, 1, 0.66f);
        } else
           if (i_touch_counter == 2)
        {
            m_Renders[2].color = new Color(1, 1, 1, 0.33f);
        } else
           if (i_touch_counter == 3)
        {
            m_Renders[2].color = new Color(1, 1, 1, 0);
            m_Renders[2].gameObject.SetActive(false);

        }
            //2

            if (i_touch_counter == 4)
            {
                m_Renders[1].color = new Color(1, 1, 1, 0.66f);
            }
        if (i_touch_counter == 5)
        {
            m_Renders[1].color = new Color(1, 1, 1, 0.33f);
        }
        else
           if (i_touch_counter == 6)
        {
            m_Renders[1].color = new Color(1, 1, 1, 0);
            m_Renders[1].gameObject.SetActive(false);

        }

        //3
        if (i_touch_counter == 7)
        {
            m_Renders[0].color = new Color(1, 1, 1, 0.66f);
        }
        if (i_touch_counter == 8)
        {
            m_Renders[0].color = new Color(1, 1, 1, 0.33f);
        }
        else
           if (i_touch_counter == 9)
        {
            m_Renders[0].color = new Color(1, 1, 1, 0);
            m_Renders[0].gameObject.SetActive(false);
            Scene_Manager.insta.m_current_manager.JobComplite();

        }
    }
}
