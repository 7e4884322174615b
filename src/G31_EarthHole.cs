/*
 * Marks a hole that takes one seed package: m_enabled false with collider on means open, and
 * Complite flips both to mark it filled.
 */
using UnityEngine;

public class G31_EarthHole : GameObj_Base 
    {
        public Collider2D m_Collider;
        public Transform m_SeedPackage_Point;
        public Transform[] m_seeds_Points;

        public override void Init_AtStart()
            {
                m_enabled = false;
                m_Collider.enabled = true;
            }

        public override void Complite()
            {
                m_enabled = true;
                m_Collider.enabled = false;
            }
    }
