using UnityEngine;
using System.Collections;

/// <summary>
/// Blinks one sprite towards m_BlinkColor along a sine, i_Blinks times, then restores its colour.
/// </summary>
public class SinColorBlinker : MonoBehaviour
{
	public SpriteRenderer m_Sprite;
	public Color m_BlinkColor = Color.yellow;
	public float f_BlinkTime = 0.5f;
	public int i_Blinks = 3;

	public void Play()
	{
		if (m_Sprite == null) m_Sprite = GetComponent<SpriteRenderer>();
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(IBlink(m_Sprite.color));
	}

	IEnumerator IBlink(Color _color)
	{
		for (float t = 0f; t < f_BlinkTime * i_Blinks; t += Time.deltaTime)
		{
			float k = (1f - Mathf.Cos(t / f_BlinkTime * 2f * Mathf.PI)) * 0.5f;
			m_Sprite.color = Color.Lerp(_color, m_BlinkColor, k);
			yield return null;
		}
		m_Sprite.color = _color;
	}
}
