/*
 * Slides a hint finger from one point to another, pausing lifted for m_Time.x, sliding pressed
 * over m_Time.y, then pausing lifted for m_Time.z, and repeats until a gesture of m_BreakType
 * arrives. m_swiped lets OnSwiped message the receiver once per start. The five-argument
 * Start_Finger must set both end transforms before the parameterless one runs, since DelayedSwipe
 * reads them each cycle.
 */
using UnityEngine;
using System.Collections;

public class C_FingerSlide : TouchReceiver 
{
	private Vector3 startPos;
	private bool m_swiped = false;
	
	/// <summary>
	/// Seconds: x before the slide, y for the slide, z after it.
	/// </summary>
	public Vector3 m_Time = new Vector3(0.15f, 1.0f, 0.25f);
	public float f_TouchTime = 0.0f;
	public CGesture.EType m_BreakType = CGesture.EType.swipe;

	public MonoBehaviour m_sender;
	public string m_function;
	
	public bool m_AutoDisable;
	
	public bool m_StartFromCurrentPo = true;
	
	public GameObject _fingerOff;
	public GameObject _fingerOn;
	
	private Transform m_First_Pos;
	private Transform m_Second_Pos;
	
	public void Start_Finger()
	{
		Initilization();
		if (m_StartFromCurrentPo)
			transform.position = startPos;
		m_swiped = false;
		
		if (SoundManager.insta != null) SoundManager.insta.PlaySound(ESound.s_FingerHelp, this);
		
		StartCoroutine(DelayedSwipe());
	}

	public void Start_Finger(Transform _start_pos, Transform _end_pos, Vector3 _time, MonoBehaviour _sender, string _func)
	{
		m_First_Pos = _start_pos;
		m_Second_Pos = _end_pos;
		startPos = new Vector3(m_First_Pos.position.x, m_First_Pos.position.y, -3.0f);
		m_Offset = new Vector3(m_Second_Pos.position.x, m_Second_Pos.position.y, -3.0f) - startPos;
		
		m_Time = _time;
		m_sender = _sender;
		m_function = _func;
		
		Start_Finger();
	}
	
	public override void OnGesture (CGesture gesture)
	{
		base.OnGesture (gesture);
		if (f_TouchTime == 0.0f)
		{
			if (!m_swiped)
				if (gesture.type == m_BreakType)
				{
					OnSwiped();
				}
		}
		else if (!m_swiped)
		{
			if (gesture.type == CGesture.EType.none)
				StartCoroutine(IDelayedOnTapped());
			if (gesture.type == m_BreakType)
			{
				StopAllCoroutines();
				OnSwiped();
			}
		}
	}
	
	private IEnumerator IDelayedOnTapped()
	{
		yield return new WaitForSeconds(f_TouchTime);
		// Checked again because a swipe may have been handled during the wait.
		if (!m_swiped) OnSwiped();
	}
	
	private void OnSwiped()
	{
		m_swiped = true;
		if (m_sender != null)
			if (m_function != null)
				m_sender.SendMessage(m_function, SendMessageOptions.DontRequireReceiver);
		
		if (m_AutoDisable) Obj.SetActive(false);
	}
	
	private IEnumerator DelayedSwipe ()
	{
		// Positions are read again each cycle, so the path follows the two transforms if they
		// move; z stays fixed at -3.
		startPos = new Vector3(m_First_Pos.position.x, m_First_Pos.position.y, -3.0f);
		m_Offset = new Vector3(m_Second_Pos.position.x, m_Second_Pos.position.y, -3.0f) - startPos;
		
		transf.position = startPos;
		Vector3 tPos = startPos + m_Offset;
		
		_fingerOff.SetActive(true);
		_fingerOn.SetActive(false);
		
		yield return new WaitForSeconds(m_Time.x);
		
		_fingerOff.SetActive(false);
		_fingerOn.SetActive(true);
		
		// With m_Time.y at 1, the finger covers half the offset after about half a second.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / m_Time.y)
		{
			transf.position = Vector3.Lerp(startPos, tPos, t);
			yield return null;
		}
		
		transf.position = tPos;
		
		_fingerOff.SetActive(true);
		_fingerOn.SetActive(false);

		yield return new WaitForSeconds(m_Time.z);
		
		if (!m_swiped)
			StartCoroutine(DelayedSwipe());
	}
}
