/*
 * Presses 3D buttons by tap: Init registers this receiver with InputClass, and each tap inside the
 * active zone casts a ray from the main camera through the tap's start point onto m_ButtonLayer.
 * The ray presses a ButtonBase on the hit object, or else a UI_Panel_Button.
 */
using UnityEngine;

public class InputRaycast : TouchReceiver {
	Camera m_Camera;

    public LayerMask m_ButtonLayer;

	public override void Init ()
	{
		base.Init();
		m_Camera = Camera.main;

		InputClass.insta.AddController(this);
	}
	
	public override void OnGesture(CGesture gesture)
	{
		base.OnGesture(gesture);
		// m_InZone is computed by the base call just above, from the gesture's end point.
		if(!m_InZone)
			return;

        if (gesture.type == CGesture.EType.tap) {
            Ray ray = m_Camera.ScreenPointToRay (gesture.startPoint);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 100f, m_ButtonLayer) && hit.collider != null)
			{
                    ButtonBase _button = hit.collider.gameObject.GetComponent<ButtonBase>();
				    if(_button != null){
					    _button.ButtonPressed();
				    }
				    else{
					    UI_Panel_Button _button_2 = hit.collider.gameObject.GetComponent<UI_Panel_Button>();
					    if(_button_2 != null){
						    _button_2.ButtonPressed();
				    }
				}
			}
					
		}
	}
}
