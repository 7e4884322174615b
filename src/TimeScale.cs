using UnityEngine;
using System.Collections;

/// <summary>
/// Scales its object up from zero to the scale it had at Init, or down to zero, over m_TimeScale
/// seconds.
/// </summary>
public class TimeScale : GameObj_Base
{
	public float m_TimeScale = 0.3f;
	/// <summary>
	/// Switches the object off once it has shrunk to zero.
	/// </summary>
	public bool m_AutoDisable;

	private Vector3 v_defaultScale;
	private bool b_up;
	private bool b_work;

	public override void Init()
	{
		base.Init();
		v_defaultScale = transf.localScale;
	}

	// A scale cut off by a scene switch (its coroutine stopped with the scene) ends at its end state.
	public override void Init_AtStart()
	{
		Stop_Immediately();
	}

	public void StartScale()
	{
		StartScale(true);
	}

	public void StartScale(bool _up)
	{
		StopCoroutine("IScale");
		b_up = _up;
		b_work = true;
		if (_up)
		{
			transf.localScale = Vector3.zero;
			Obj.SetActive(true);
		}
		// Coroutines cannot start under an inactive parent, so the end state is set at once.
		if (Obj.activeInHierarchy) StartCoroutine("IScale");
		else Stop_Immediately();
	}

	public void Stop_Immediately()
	{
		StopCoroutine("IScale");
		if (!b_work) return;
		b_work = false;
		transf.localScale = b_up ? v_defaultScale : Vector3.zero;
		if (!b_up && m_AutoDisable) Obj.SetActive(false);
	}

	IEnumerator IScale()
	{
		Vector3 _from = transf.localScale;
		Vector3 _to = b_up ? v_defaultScale : Vector3.zero;
		for (float t = 0f; t < 1f; t += Time.deltaTime / m_TimeScale)
		{
			transf.localScale = Vector3.Lerp(_from, _to, t);
			yield return null;
		}
		Stop_Immediately();
	}
}
