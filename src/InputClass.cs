using System.Collections.Generic;
using UnityEngine;

public class InputClass : MonoBehaviour 
{
	public static InputClass insta;

	public int i_MaxTouches = 1;

	private CGesture _gesture = new CGesture();
	private float m_TouchTime = 0.0f;
	private bool b_mouse;
	private float m_PressTime;
	
	/// <summary>
	/// Read-only view of the 0.25 s double-tap window.
	/// </summary>
	public float m_double_time { get {return doubleTouchTime;} }
	private float doubleTouchTime = 0.25f;

	public List<TouchReceiver> m_TouchReceivers = new List<TouchReceiver>();

	public void Init() 
	{
		insta = this;
		
		// Touches are also reported as mouse events, so mouse and touch input share one path.
		Input.simulateMouseWithTouches = true;
	}

	void Update()
	{
		// The mouse, and touches reported as the mouse, are read here; LateUpdate reads touches
		// only in a frame where the mouse reported nothing, so each touch is sent once.
		b_mouse = MouseCheck();
	}

	void LateUpdate()
	{
		if (!b_mouse)
			TouchCheck();
	}

	public bool MouseCheck() 
	{
		bool output = false;
		
		if (Input.GetMouseButtonDown(0))
		{
			_gesture.startPoint = Input.mousePosition;
			_gesture.deltaPos = Vector2.zero;
			_gesture.phase = TouchPhase.Began;
			_gesture.timeTap = Time.time;
			m_PressTime = Time.time;
			SendGesture(_gesture.startPoint, _gesture.startPoint, _gesture.timeTap, 1, _gesture.phase, _gesture.deltaPos);
			output = true;
		}
		else if (Input.GetMouseButton(0))
		{
			// Delta is measured from the last reported end point, so the first move after a press
			// is measured from the last position of the previous press.
			_gesture.deltaPos = (Vector2)Input.mousePosition - _gesture.endPoint;
			_gesture.endPoint = Input.mousePosition;
			
			_gesture.phase = TouchPhase.Moved;
			
			SendGesture(_gesture.startPoint, _gesture.endPoint, Time.time - m_PressTime, 1, _gesture.phase, _gesture.deltaPos);
			output = true;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			_gesture.deltaPos = (Vector2)Input.mousePosition - _gesture.endPoint;
			_gesture.endPoint = Input.mousePosition;
			_gesture.SetType();
			
			_gesture.phase = TouchPhase.Ended;
			
			// The hold duration is sent, measured from the press (SendGesture overwrites timeTap).
			_gesture.timeTap = Time.time - m_PressTime;
			
			SendGesture(_gesture.startPoint, _gesture.endPoint, _gesture.timeTap, 1, _gesture.phase, _gesture.deltaPos);
			output = true;
		}
		
		return output;
	}
	
	private void SendTouchToControllers(CGesture _gesture)
	{
		// A copy is walked, so a receiver that removes itself (hidden by this gesture) does not
		// make the next one miss it; one removed meanwhile is skipped.
		TouchReceiver[] _receivers = m_TouchReceivers.ToArray();
		for (int i = 0; i < _receivers.Length; i++) 
		{
			if (_receivers[i] != null && m_TouchReceivers.Contains(_receivers[i]))
				_receivers[i].OnGesture(_gesture);
		}
	}

	public void AddController(TouchReceiver _touch)
	{
		bool _exist = false;
		for (int i = 0; i < m_TouchReceivers.Count; i++)
		{
			if (m_TouchReceivers[i] == _touch)
			{
				_exist = true;
				break;
			}
		}
		
		// Ignores duplicates, so each receiver gets a gesture once per dispatch.
		if (!_exist) m_TouchReceivers.Add(_touch);
	}
	
	public void RemoveController(TouchReceiver _touch)
	{
		for (int i = 0; i < m_TouchReceivers.Count; i++)
		{
			if (m_TouchReceivers[i] == _touch)
			{
				m_TouchReceivers.RemoveAt(i);
				break;
			}
		}
	}
	
	private void TouchCheck ()
	{
		if (Input.touches != null && Input.touches.Length > 0)
		{
			for (int i = 0; i < Input.touches.Length; i++) 
			{
				SendGesture(Input.touches[i].rawPosition, Input.touches[i].position, Input.touches[i].deltaTime, Input.touches[i].tapCount, Input.touches[i].phase, Input.touches[i].deltaPosition);
			}
		}
	}

	//Sending gesture to the touch receivers
	private void SendGesture(Vector2 _start, Vector2 _end, float timer, int tapCount, TouchPhase phase, Vector2 _deltaPos)
	{
		_gesture.startPoint = _start;
		_gesture.endPoint = _end;
		_gesture.deltaPos = _deltaPos;
		_gesture.timeTap = timer;
		_gesture.tapCount = tapCount;
		_gesture.phase = phase;
		if (_gesture.SetType())
		{
			// A second tap within 0.25 s of the last becomes a double tap; resetting the stored
			// time stops a third tap chaining into another.
			if (Time.time - m_TouchTime <= doubleTouchTime)
			{
				_gesture.type = CGesture.EType.doubleTap;
				m_TouchTime = 0.0f;
			}
			else
			{
				m_TouchTime = Time.time;
			}
		}
		// Every gesture, in any phase, goes to every live receiver, so receivers must filter by
		// type themselves.
		SendTouchToControllers(_gesture);
	}
}
