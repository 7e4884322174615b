using UnityEngine;

/// <summary>
/// Sways its object about the rotation it had at Awake, along a sine of f_Angle degrees, while
/// enabled and not stopped.
/// </summary>
public class SinRotate : MonoBehaviour
{
	public float f_Angle = 5f;
	public float f_Speed = 2f;

	private Quaternion q_Start;
	private float f_time;
	private bool b_stopped;

	void Awake()
	{
		q_Start = transform.localRotation;
	}

	public void Play()
	{
		b_stopped = false;
		f_time = 0f;
	}

	/// <summary>
	/// Holds the object at the angle it has now; callers read it to go on from there.
	/// </summary>
	public void Stop()
	{
		b_stopped = true;
	}

	void LateUpdate()
	{
		if (b_stopped) return;
		f_time += Time.deltaTime;
		transform.localRotation = q_Start * Quaternion.Euler(0f, 0f, Mathf.Sin(f_time * f_Speed) * f_Angle);
	}
}
