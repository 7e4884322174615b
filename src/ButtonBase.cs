/*
 * Animates a button's scale from AnimationCurves when it is shown or pressed, and then notifies a
 * receiver by SendMessage. Init must run first: it stores the resting scale and finds a 3D
 * collider, falling back to a 2D one. ScalingButton turns that collider off for the whole
 * animation, so the button cannot be pressed again mid-animation. It calls the receiver either
 * before or after the animation, depending on m_receiveAtEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable bundle passed as the single SendMessage argument when m_send_params is set.
/// </summary>
[System.Serializable]
public class CButton_Prm
{
	public int _int;
	public float _float;
	public string _string;
	public Color _color;
}

public class ButtonBase : GameObj_Base {

	private Vector3 v_defaultScale;
	private Collider m_col;
	private Collider2D m_col2d;
	private TimeScale m_TimeScale;
	
	public AnimationCurve m_curveActivate;
	public AnimationCurve m_curvePress;
	public bool b_activated = true;
	public float m_timeActivated = 0.75f;
	public float m_timePressed = 0.5f;
	public bool m_blockControl = false;
	public bool m_receiveAtEnd = true;
	public float m_AfterScaleDelay = 0.2f;

	[SerializeField]
	public MonoBehaviour m_receiver;
	[SerializeField]
	public string m_function;
	[SerializeField]
	public bool m_send_params = false;
	[SerializeField]
	public CButton_Prm m_params;
	
	public AudioClip a_Sound;
	public AudioClip a_Sound_2;
	
	public override void Init ()
	{
		base.Init ();
		
		v_defaultScale = transf.localScale;
		m_col = GetComponent<Collider>();
		if (m_col == null)
			m_col2d = GetComponent<Collider2D>();
		
		m_TimeScale = GetComponent<TimeScale>();
	}

	public virtual void ButtonEnable(bool value)
	{
		Obj.SetActive(value);
	}

	public virtual void ButtonActivated()
	{
		float koef = m_curveActivate.Evaluate(0.0f);
		transform.localScale = new Vector3(v_defaultScale.x * koef, v_defaultScale.y * koef, v_defaultScale.z * koef);
		
		ButtonEnable(true);
		// Passing false means an activation never sends m_function; only ButtonPressed passes
		// true.
		StartCoroutine(ScalingButton(m_curveActivate, m_timeActivated, false));
	}

	public virtual void ButtonPressed()
	{
		if (!b_activated) return;
		if (Obj.activeSelf)
		{
			if (a_Sound != null)
			{
				if (a_Sound_2 == null)
					SoundManager.insta.PlaySound(a_Sound, this);
				else
					SoundManager.insta.PlaySound(Random.value > 0.5f ? a_Sound : a_Sound_2, this);
			}
			if (m_TimeScale != null) m_TimeScale.Stop_Immediately();
			StartCoroutine(ScalingButton(m_curvePress, m_timePressed, true));
		}
	}

	public IEnumerator ScalingButton(AnimationCurve _curve, float _time, bool _receiver)
	{
		if (m_blockControl)
			Scene_Manager.insta.BlockControlCollider(true);
		
		if (m_col != null)
			m_col.enabled = false;
		else
			m_col2d.enabled = false;
		
		if (!m_receiveAtEnd)
			ReceiveFunc(_receiver);

		float _Scale = _curve.Evaluate(0.0f);
		transf.localScale = new Vector3(v_defaultScale.x * _Scale, v_defaultScale.y * _Scale, v_defaultScale.z * _Scale);
		
		// t grows by frame time over _time, so with _time 0.5 the curve is sampled from 0 up to 1
		// in about half a second; a _time of zero makes t infinite after one step and ends the
		// loop.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / _time) 
		{
			float currentScale = _curve.Evaluate(t);
			transf.localScale = new Vector3(v_defaultScale.x * currentScale, v_defaultScale.y * currentScale, v_defaultScale.z * currentScale);
			yield return null;
		}

		// The button holds the curve's last sampled scale for m_AfterScaleDelay seconds before
		// snapping back to v_defaultScale.
		yield return new WaitForSeconds(m_AfterScaleDelay);

		transf.localScale = v_defaultScale;
		
		if (m_col != null)
			m_col.enabled = true;
		else
			m_col2d.enabled = true;

		if (m_receiveAtEnd)
			ReceiveFunc(_receiver);
	}

	private void ReceiveFunc(bool _receiver)
	{
		if (_receiver)
		{
			if (m_receiver != null)
			{
				if (m_function != null)
				{
					// With DontRequireReceiver, a method name that no script on the receiver's
					// GameObject has is ignored without an error.
					if (!m_send_params) m_receiver.SendMessage(m_function, SendMessageOptions.DontRequireReceiver);
					else m_receiver.SendMessage(m_function, m_params, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
