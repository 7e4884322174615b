/*
 * Shows a hint finger that pulses its scale along scaleCurve at one point, or hops between
 * several, until the player makes the gesture named by m_BreakType. It then sends m_function to
 * m_sender and may hide itself. DelayedScale restarts itself each cycle while untouched and
 * looping, keeping the running enumerator in m_Scale so that OnTapped can stop it. i_Curr selects
 * the mode: -1 means the single point m_Start_Pos, and 0 or more indexes m_Start_Pos_all, which
 * IDelayedChangePos steps through.
 */
using UnityEngine;
using System.Collections;

public class C_Finger : TouchReceiver
{
	public SpriteObjAnimation m_anim;
	
	public float m_Time = 1.0f;
	public bool m_loop = true;
	public float start_Time_Offset = 0.0f;
	public float f_TouchTime = 0.0f;
	public CGesture.EType m_BreakType = CGesture.EType.tap;
	
	public AnimationCurve scaleCurve;

	public GameObject m_DisableOnStart;
	
	private bool m_toched = false;
	
	private Transform m_Start_Pos;
	private Transform[] m_Start_Pos_all;
	/// <summary>
	/// -1 marks single-point mode, in which DelayedScale re-places the finger at m_Start_Pos each
	/// cycle.
	/// </summary>
	private int i_Curr = -1;
	private float f_change_delay = 0.0f;
	
	private IEnumerator m_Scale;

	/// <summary>
	/// When nonzero, the number of pulse cycles after which the finger hides itself; zero means
	/// pulse until tapped.
	/// </summary>
	private int i_DisableCountTarget = 0;
	private int i_DisableCount = 0;

	[SerializeField]
	public MonoBehaviour m_sender;
	[SerializeField]
	public string m_function;
	
	public bool m_AutoDisable;
	
	public void Start_Finger()
	{
		Initilization();
		if (m_anim != null) m_anim.Init_AtStart();
		
		transf.localScale = Vector3.one;
		m_toched = false;
		
		if (SoundManager.insta != null) SoundManager.insta.PlaySound(ESound.s_FingerHelp, this);
		
		if (m_DisableOnStart != null) m_DisableOnStart.SetActive(false);
		
		StartCoroutine(m_Scale = DelayedScale(m_Time, start_Time_Offset));
	}

	public void Start_Finger(Transform _start_pos, MonoBehaviour _sender, string _func, float _disableCounter)
	{
		i_Curr = -1;
		
		m_Start_Pos = _start_pos;
		transf.position = new Vector3(_start_pos.position.x, _start_pos.position.y, -3.0f);
		m_sender = _sender;
		m_function = _func;

		// The count arrives as a float and is rounded, so 1.6 gives 2 cycles.
		i_DisableCountTarget = Mathf.RoundToInt(_disableCounter);
		i_DisableCount = 0;
		
		Start_Finger();
	}

	public void Start_Finger_Double(Transform[] _points, float _change_pos_delay, MonoBehaviour _sender, string _func)
	{
		i_Curr = 0;
		
		m_Start_Pos_all = _points;
		f_change_delay = _change_pos_delay;
		transf.position = new Vector3(m_Start_Pos_all[i_Curr].position.x, m_Start_Pos_all[i_Curr].position.y, -3.0f);
		m_sender = _sender;
		m_function = _func;
		
		Start_Finger();
		
		// Restarts itself every f_change_delay seconds, wrapping the index back to 0 after the
		// last point, until the coroutines are stopped.
		StartCoroutine("IDelayedChangePos");
	}
	
	public override void OnGesture (CGesture gesture)
	{
		base.OnGesture (gesture);
		// With f_TouchTime zero, m_toched lets a matching gesture count once. Otherwise a gesture
		// typed none, such as a press beginning, schedules OnTapped after f_TouchTime, and a
		// matching gesture stops every coroutine, including pulsing and position cycling, and
		// reports at once.
		if (f_TouchTime == 0.0f)
		{
			if (!m_toched)
			if (gesture.type == m_BreakType)
			{
				OnTapped();
			}
		}
		else
		{
			if (gesture.type == CGesture.EType.none)
				StartCoroutine("IDelayedOnTapped");
			if (gesture.type == m_BreakType)
			{
				StopAllCoroutines();
				OnTapped();
			}
		}
	}

	private IEnumerator IDelayedOnTapped()
	{
		yield return new WaitForSeconds(f_TouchTime);
		OnTapped();
	}

	private IEnumerator IDelayedChangePos()
	{
		yield return new WaitForSeconds(f_change_delay);
		i_Curr++;
		if (i_Curr == m_Start_Pos_all.Length) i_Curr = 0;
		transf.position = new Vector3(m_Start_Pos_all[i_Curr].position.x, m_Start_Pos_all[i_Curr].position.y, -3.0f);

		StartCoroutine("IDelayedChangePos");
	}
	
	private void OnTapped()
	{
		m_toched = true;
		
		StopCoroutine(m_Scale);
		if (m_sender != null)
			if (m_function != null)
				m_sender.SendMessage(m_function, SendMessageOptions.DontRequireReceiver);
		
		if (m_AutoDisable) Obj.SetActive(false);
	}
	
	private IEnumerator DelayedScale (float aTime, float _startT)
	{
		if (i_Curr < 0)
			transf.position = new Vector3(m_Start_Pos.position.x, m_Start_Pos.position.y, -3.0f);
		
		float koef = scaleCurve.Evaluate(0.0f);
		Vector3 scale_1 = new Vector3(koef, koef, koef);
		Vector3 scale_2 = scale_1;
		// Starting at _startT skips the early part of the curve, and the Lerp by t blends from the
		// curve's first value, so at t 0.5 the scale is halfway between Evaluate(0) and
		// Evaluate(0.5).
		for (float t = _startT; t < 1.0f; t += Time.deltaTime / aTime)
		{
			koef = scaleCurve.Evaluate(t);
			scale_2 = new Vector3(koef, koef, koef);
			
			transf.localScale = Vector3.Lerp(scale_1, scale_2, t);
			yield return null;
		}
		
		koef = scaleCurve.Evaluate(1.0f);
		transf.localScale = new Vector3(koef, koef, koef);
		
		if (i_DisableCountTarget == 0)
		{
			if (!m_toched)
				if (m_loop)
					StartCoroutine(m_Scale = DelayedScale(m_Time, 0.0f));
		}
		else
		{
			i_DisableCount++;
			// With a target of 2, the finger hides after its second full pulse even if never
			// tapped.
			if (i_DisableCount >= i_DisableCountTarget)
			{
				Obj.SetActive(false);
			}
			else if (!m_toched)
				if (m_loop)
					StartCoroutine(m_Scale = DelayedScale(m_Time, 0.0f));
		}
	}
}
