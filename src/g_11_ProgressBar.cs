using UnityEngine;
using System.Collections;

/// <summary>
/// Bar that maps f_Value from 0 to 1 onto the line's x scale between v_Scale_Range.x and .y; e.g. a
/// range (0.1, 1.1) and a value of 0.5 give a scale of 0.6.
/// </summary>
public class g_11_ProgressBar : GameObj_Base
{
	public Transform m_Line;
	public Vector2 v_Scale_Range;
		private float f_scale_len;

	//##############################

	public float f_Value; // 0 - 1 (public) // для показа
		public bool b_Instantly = true;
		public float f_time_scale = 0.2f; // false
		
	//##############################

	public override void Init()
	{
		base.Init();
		f_scale_len = v_Scale_Range.y - v_Scale_Range.x;
	}
	
	public override void Init_AtStart()
	{
		f_Value = 0;
		m_Line.localScale = new Vector3 (v_Scale_Range.x + f_scale_len * f_Value, 1, 1);
	}

	//*****************************************
	// Начать выполнять это значение

	public void SetValue(float _value) // при запуске игры сразу вставлять 0.
	{
		f_Value = _value;

		if (b_Instantly == true)
		{
			m_Line.localScale = new Vector3 (v_Scale_Range.x + f_scale_len * f_Value, 1, 1);
		}
		else
		{
			// A coroutine cannot start on an inactive object, so when inactive the scale is set at
			// once.
			if (Obj.activeInHierarchy && Obj.activeSelf == true)
			{
				StartCoroutine (ISetScale (v_Scale_Range.x + f_scale_len * f_Value));
			}
			else
			{
				m_Line.localScale = new Vector3 (v_Scale_Range.x + f_scale_len * f_Value, 1, 1);
			}
		}
	}

	private IEnumerator ISetScale(float _value)
	{
		var scale1 = m_Line.localScale.x;
		var scale2 = _value;

		// The loop ends with t just under 1, so the target scale is set after it.
		for (var t = 0f; t < 1; t += Time.deltaTime / f_time_scale)
		{
			m_Line.localScale = new Vector3 (Mathf.Lerp (scale1, scale2, t), 1, 1);
			yield return null;
		}
		m_Line.localScale = new Vector3 (scale2, 1, 1);
	}
}
