using UnityEngine;

/// <summary>
/// Blinks a group of sprites together.
/// </summary>
public class SinColorBlinkers : MonoBehaviour
{
	public SinColorBlinker[] m_Blinkers;

	public void Play()
	{
		for (int i = 0; i < m_Blinkers.Length; i++)
			m_Blinkers[i].Play();
	}
}
