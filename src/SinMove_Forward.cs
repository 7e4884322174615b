using UnityEngine;

/// <summary>
/// Moves its object back and forth along its local x, on a sine of amplitude m_Offset.x around the
/// position it had at Play; Stop puts it back there.
/// </summary>
public class SinMove_Forward : GameObj_Base
{
	public float f_Speed = 12f;

	private Vector3 v_start;
	private float f_time;

	public void Play()
	{
		v_start = transf.localPosition;
		f_time = 0f;
		m_enabled = true;
	}

	public void Stop()
	{
		if (m_enabled) transf.localPosition = v_start;
		m_enabled = false;
	}

	void LateUpdate()
	{
		if (!m_enabled) return;
		f_time += Time.deltaTime;
		transf.localPosition = v_start + new Vector3(Mathf.Sin(f_time * f_Speed) * m_Offset.x, 0f, 0f);
	}
}
