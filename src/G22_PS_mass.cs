/*
 * Plays every particle system in m_PS together when Play is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class G22_PS_mass : GameObj_Base {
	public ParticleSystem[] m_PS;

	public bool b_Play;

	public void Play () {
		for (int i = 0; i < m_PS.Length; i++) {
			m_PS[i].Play();
		}
	}
}
