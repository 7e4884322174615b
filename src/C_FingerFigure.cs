/*
 * Moves a hint finger along a chain of points, lerping each leg over t_TimeMove seconds and
 * showing the pressed or lifted finger sprite, until the chosen gesture arrives. CalculatePoint
 * and Mover call each other, so one leg is always pending. OnTapped ends this by deactivating the
 * object, which stops its coroutines, and reports to m_sender.
 */
using UnityEngine;
using System.Collections;

public class C_FingerFigure : TouchReceiver
{
	public float f_TouchTime = 0.0f;
	public float t_TimeMove = 0.5f;

	private float f_startTouchTime = 0.0f;

	public CGesture.EType m_BreakType;
	public bool m_BreakLoop = true;
	
	public Transform[] m_points;
	
	private int _pointNum;
	
	private Vector3 point1;
	private Vector3 point2;
	
	[SerializeField]
	public MonoBehaviour m_sender;
	[SerializeField]
	public string m_function;
	
	public GameObject _fingerOff;
	public GameObject _fingerOn;
	
	[HideInInspector]
	public bool _used = false;
	
	public void Start_Finger()
	{
		Initilization();
		_used = false;
		
		if (m_BreakLoop)
			_fingerOff.SetActive(true);
	}

	public void Start_Finger(Transform[] _points, MonoBehaviour _sender, string _func)
	{
		m_points = _points;
		m_sender = _sender;
		m_function = _func;
		
		_pointNum = 0;
		transform.position = m_points[_pointNum].position;
		
		Start_Finger();
		gameObject.SetActive(true);
		
		if (SoundManager.insta != null) SoundManager.insta.PlaySound(ESound.s_FingerHelp, this);

		CalculatePoint();
	}
	
	private void CalculatePoint()
	{
		point1 = m_points[_pointNum].position;
		_pointNum++;
		// With three points and m_BreakLoop, legs run 0→1, 1→2, then restart at 0→1 with the
		// finger lifted; without it, the third leg is 2→0 and the path loops.
		if (_pointNum == m_points.Length)
		{
			if (!m_BreakLoop)
			{
				_pointNum = 0;
			}
			else
			{
				point1 = m_points[0].position;
				_pointNum = 1;
				
				_fingerOff.SetActive(true);
				_fingerOn.SetActive(false);
			}
		}
		point2 = m_points[_pointNum].position;
		
		// The first leg of a restarted path waits 0.25 s with the finger lifted; other legs follow
		// after 0.05 s.
		if (_pointNum == 1 && m_BreakLoop) StartCoroutine(Mover(0.25f));
		else StartCoroutine(Mover(0.05f));
	}
	
	private IEnumerator Mover(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		
		_fingerOff.SetActive(false);
		_fingerOn.SetActive(true);
		
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / t_TimeMove)
		{
			Vector3 tPos = Vector3.Lerp(point1, point2, t);
			tPos.z = transf.position.z;
			transf.position = tPos;
			yield return null;
		}
		
		CalculatePoint();
	}
	
	public override void OnGesture (CGesture gesture)
	{
		base.OnGesture (gesture);
		if (f_TouchTime == 0.0f)
		{
			if (gesture.type == m_BreakType)
			{
				OnTapped();
			}
		}
		else
		{
			// When f_TouchTime is nonzero, m_BreakType is not checked; only a gesture typed none,
			// through the delayed call, ends the hint.
			if (gesture.type == CGesture.EType.none)
				StartCoroutine(IDelayedOnTapped());
		}
	}
	
	private IEnumerator IDelayedOnTapped()
	{
		yield return new WaitForSeconds(f_TouchTime);
		OnTapped();
	}
	
	private void OnTapped()
	{
		if (m_sender != null)
			if (m_function != null)
				m_sender.SendMessage(m_function, SendMessageOptions.DontRequireReceiver);
		
		Obj.SetActive(false);
		_used = true;
	}
}
