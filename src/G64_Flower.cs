/*
 * Grows a row of flower sprites as water is poured on one spot. Init splits watering progress,
 * from 0 to 1, into one equal band per sprite. Each Touched call adds one to a counter, and the
 * counter's share of i_WaterCounterNeed picks the band whose sprite is shown. Init_AtStart hides
 * every sprite and re-enables the collider. Full progress disables the collider, whitens the last
 * sprite and reports the job.
 */
using UnityEngine;

public class G64_Flower : GameObj_Base
{

    public Collider2D m_Collider;
    public SpriteRenderer[] m_Flowers;
    Vector2[] v_color_range;

    public Color m_Color_zero = new Color(1, 1, 1, 0.75f);

    int i_WaterCounter;
    public int i_WaterCounterNeed = 50;
    

    public override void Init()
    {
        base.Init();

        v_color_range = new Vector2[m_Flowers.Length];

        // With 4 sprites d is 0.25, giving the bands (0,0.25), (0.25,0.5), (0.5,0.75) and
        // (0.75,1); neighbouring bands share their edge.
        float d = 1f / m_Flowers.Length;
        float f = 0;

        for (int i = 0; i < m_Flowers.Length; ++i)
        {
            v_color_range[i] = new Vector2(f, f + d);
            f += d;
        }
    }

    public override void Init_AtStart()
    {
        i_WaterCounter = 0;

        for (int i = 0; i < m_Flowers.Length; ++i)
        {
            m_Flowers[i].color = m_Color_zero;
            m_Flowers[i].gameObject.SetActive(false);
        }
        m_Collider.enabled = true;
    }

    public override void Touched()
    {
        i_WaterCounter++;

        float f = (float)i_WaterCounter / i_WaterCounterNeed;
        f = Mathf.Clamp01(f);

        for (int i = 0; i < v_color_range.Length; ++i)
        {
            // Showing a sprite hides the one before it. With need 50 and 4 sprites, the 13th touch
            // (f = 0.26) swaps sprite 0 for sprite 1.
            if (v_color_range[i].x <= f && v_color_range[i].y >= f && !m_Flowers[i].gameObject.activeSelf)
            {
                m_Flowers[i].gameObject.SetActive(true);
            	if(i > 0 && m_Flowers[i-1].gameObject.activeSelf)
				{
	            	m_Flowers[i-1].gameObject.SetActive(false);
				}
            }
        }


        if (f == 1)
        {
            m_Collider.enabled = false;

			m_Flowers[m_Flowers.Length - 1].color = Color.white;

            Scene_Manager.insta.ItemPlaced(transf.position + m_Offset, ESound.s_Magic_1);
            Scene_Manager.insta.m_current_manager.JobComplite();
        }
    }



}
