/*
 * Sends a serialized CFingerPrms to one of three hint finger components chosen by its EFinger
 * kind, and hides all three at start; Init publishes the instance through the static insta.
 */
using UnityEngine;
using System;

[Serializable]
public class CFingerPrms
{
	public EFinger _finger;
	public Transform[] _points;
	public MonoBehaviour _senderScript;
	public string _function;
	/// <summary>
	/// For Touch, x is the delay between points and z the pulse count before hiding; for Slide, the
	/// whole vector gives the pause, slide and pause times.
	/// </summary>
	public Vector3 _time = new Vector3(0.15f, 0.6f, 0.25f);
}

public class Fingers_Manager : GameObj_Base 
{
	public static Fingers_Manager insta;
	
	public C_Finger m_Finger_Touch;
	public C_FingerSlide m_Finger_Slide;
	public C_FingerFigure m_Finger_Figure;

	public override void Init()
	{
		base.Init();
		
		insta = this;
		
		gameObject.SetActive(true);
	}
	
	public override void Init_AtStart()
	{
		HideFingers();
	}
	
	public void StartFinger(CFingerPrms _prm)
	{
		if (_prm._finger == EFinger.Touch)
		{
			// An empty _points array starts nothing for Touch; Slide reads the first two entries
			// and Figure the whole array.
			if (_prm._points.Length == 1)
				m_Finger_Touch.Start_Finger(_prm._points[0], _prm._senderScript, _prm._function, _prm._time.z);
			else if (_prm._points.Length > 1)
				m_Finger_Touch.Start_Finger_Double(_prm._points, _prm._time.x, _prm._senderScript, _prm._function);
		}
		else if (_prm._finger == EFinger.Slide)
		{
			m_Finger_Slide.Start_Finger(_prm._points[0], _prm._points[1], _prm._time, _prm._senderScript, _prm._function);
		}
		else if (_prm._finger == EFinger.Figure)
		{
			m_Finger_Figure.Start_Finger(_prm._points, _prm._senderScript, _prm._function);
		}
	}
	
	public void HideFingers()
	{
		m_Finger_Touch.Obj.SetActive(false);
		m_Finger_Slide.Obj.SetActive(false);
		m_Finger_Figure.Obj.SetActive(false);
	}
}
