using UnityEngine;
using System.Collections;

/// <summary>
/// One burst of fast sine rotation that fades out over f_time_work seconds (a shake on touch).
/// </summary>
public class SinRotateAccelerator : MonoBehaviour
{
	public float f_time_work = 1f;
	public float f_Angle = 10f;
	public float f_Speed = 25f;

	public void Play()
	{
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(IWork());
	}

	IEnumerator IWork()
	{
		Quaternion _start = transform.localRotation;
		for (float t = 0f; t < f_time_work; t += Time.deltaTime)
		{
			float _angle = Mathf.Sin(t * f_Speed) * f_Angle * (1f - t / f_time_work);
			transform.localRotation = _start * Quaternion.Euler(0f, 0f, _angle);
			yield return null;
		}
		transform.localRotation = _start;
	}
}
