/*
 * Editor helper driven by two inspector flags. Find collects every SpriteRenderer without a sprite
 * and every Transform whose scale is near, but not exactly, one. Kill destroys the GameObjects of
 * the renderers collected by the last Find, so Find must run first.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class find_empty_sprites : MonoBehaviour
{
    public bool b_Find;
    public bool b_Kill;

    private SpriteRenderer[] m_renders;
    private Transform[] m_transfs;

    public List<SpriteRenderer> m_empty_renders = new List<SpriteRenderer>();
    public List<Transform> m_transf_noOne = new List<Transform>();

    private void Start()
    {
        
    }

    // Editor triggers: ticking a flag outside play mode runs its tool once.
    void Update()
    {
        if (!Application.isPlaying && b_Find)
        {
            b_Find = false;
            FindSprites();
        }
        if (!Application.isPlaying && b_Kill)
        {
            b_Kill = false;
            KillEmpty();
        }
    }

    void FindSprites()
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs,
        // not only active scene objects.
        m_renders = Resources.FindObjectsOfTypeAll<SpriteRenderer>();

        m_empty_renders.Clear();

        for (int i = 0; i < m_renders.Length; i++)
        {
            if (m_renders[i].sprite == null)
            {
                m_empty_renders.Add(m_renders[i]);
            }
        }

        m_transfs = Resources.FindObjectsOfTypeAll<Transform>();
        m_transf_noOne.Clear();
        for (int i = 0; i < m_transfs.Length; i++)
        {
            if (m_transfs[i].localScale != Vector3.one)
            {
                // Example: a scale of (1, 1, 1.05) differs from one by 0.05 and is listed, while
                // (1, 1, 2) differs by 1 and is not.
                if ((m_transfs[i].localScale - Vector3.one).magnitude < 0.1f)
                {
                    m_transf_noOne.Add(m_transfs[i]);
                }
            }
        }
    }
    void KillEmpty()
    {
        foreach (var el in m_empty_renders)
        {
            // Destroys the whole GameObject, including its other components and its children, not
            // just the renderer.
            DestroyImmediate(el.gameObject);
        }
        m_empty_renders.Clear();
    }
}
