/*
 * Base for gesture receivers: Init turns activeZone's screen fractions into a pixel rect. For
 * example, (0, 0, 0.5, 1) on a 1920×1080 screen becomes the left 960×1080. OnGesture records
 * whether the gesture ends inside that rect.
 */
using UnityEngine;

public class TouchReceiver : GameObj_Base
{
	public Rect activeZone;
	protected Rect m_Resolution; 
	protected bool m_InZone;
	
	//Инициализация
	public override void Init()
	{
		base.Init();
		m_Resolution = new Rect (Screen.width * activeZone.x, Screen.height * activeZone.y, Screen.width * activeZone.width, Screen.height * activeZone.height);
	}

	public virtual void Initilization()
	{

		Obj.SetActive (true);

		InputClass.insta.AddController(this);
	}
	
	void OnDisable()
	{
		//Если приложение не закрывается принудительно.
		if(InputClass.insta)
			InputClass.insta.RemoveController(this);
	}
	
	public virtual void OnGesture(CGesture gesture)
	{
			m_InZone = m_Resolution.Contains(gesture.endPoint);
	}
}
