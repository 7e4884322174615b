/*
 * Touch-driven cursor that drags items. On touch begin it jumps to the finger and parents the
 * pickable G_Following_Item under it to itself, so the item follows as the cursor tracks the
 * finger. On end or cancel it unparents the item and tells it to return. _fol_Item holds the
 * dragged item, while m_follow_Item is an item that only receives gestures and is not cleared in
 * this class.
 */
using UnityEngine;
using System.Collections;

public class TouchItemControl : TouchReceiver {
	public bool b_Block;
	Camera m_Camera;
	RaycastHit2D hitInfo;
	public LayerMask m_ItemMask;

	[HideInInspector]
	public G_Following_Item _fol_Item;
	public G_Following_Item m_follow_Item;
	Transform m_follow_Target;

	public override void Init ()
	{
		base.Init();
		m_Camera = Camera.main;
	}
	
	public override void OnGesture(CGesture gesture)
	{
		// While blocked, nothing moves, and a held item is not released by this method.
		if(b_Block)return;

		base.OnGesture(gesture);
		if(m_follow_Item != null)m_follow_Item.OnGesture (gesture);

		if(gesture.phase == TouchPhase.Began)
		{
			ItemCatch(gesture.startPoint);
		}else 
		if(gesture.phase == TouchPhase.Moved || gesture.phase == TouchPhase.Stationary)
		{
			Vector3 pos = m_Camera.ScreenToWorldPoint(gesture.endPoint);
			// The controller's z is kept so that later 2D casts from its position stay on its
			// plane.
			pos.z = transf.position.z;
			transf.position = pos;
			
		}else
		if(gesture.phase == TouchPhase.Ended ||gesture.phase == TouchPhase.Canceled)
		{
			ItemFree();
		}
	}

	void ItemCatch(Vector2 _point)
	{
		//Перемещаем котроллер в точку нажатия
		Vector3 pos = m_Camera.ScreenToWorldPoint(_point);
		pos.z = transf.position.z;
		transf.position = pos;
		
		//Получаем предмет под контроллером
        hitInfo = Physics2D.Raycast(transf.position, Vector2.zero, 0.1f, m_ItemMask);
		if(hitInfo)//Физ луч, добавлен контроллеру предмета
		{

            _fol_Item = hitInfo.collider.transform.GetComponent<G_Following_Item>();


            if(_fol_Item != null){
				//Проверяем может ли предмет быть перемещен (может сразу быть под курсором, а может и нет).
				if(_fol_Item.b_mayTaken){
					m_follow_Target = hitInfo.collider.transform;
					m_follow_Target.SetParent(transf);
					_fol_Item.Taken();
					// The coroutine is started by name so ItemFree can stop it with
					// StopCoroutine("IItemOffset").
					StartCoroutine("IItemOffset", _fol_Item);
				}else
				//Предмет не перемецается а лишь сообщает контроллеру, что он находится под курсором.
				if(_fol_Item.b_OnGesture && m_follow_Item == null){
					m_follow_Item = _fol_Item;
					_fol_Item.ItemControllerTouched();
				}
			}

            // A button on the same collider is pressed whether or not an item was found.
            ButtonBase _button = hitInfo.collider.transform.GetComponent<ButtonBase>();
            if (_button != null){
                _button.ButtonPressed();
            }
		}
	}
	
	public void ItemFree()
	{
        StopCoroutine("IItemOffset");
        if (m_follow_Target != null)
        {
            if (_fol_Item != null)
            {
                _fol_Item.ItemFree();
                _fol_Item.DefaultParent();
                // ItemFree is called before DefaultParent, so the return glide starts from the
                // release position.
                StartCoroutine(IItemBackScale(_fol_Item));
            }
			m_follow_Target = null;
			_fol_Item = null;
		}
	}

	IEnumerator IItemOffset(G_Following_Item _item)
	{
		Vector3 _pos1 = _item.transf.localPosition;
		Vector3 _pos2 = _pos1 + _item.m_ItemOffset;

		Vector3 _scale1 = _item.transf.localScale;
		Vector3 _scale2 = _item.m_Item_ScaleDefault + _item.m_Item_ScaleOffset;
		// Scaling runs only when m_Item_ScaleOffset is nonzero, and otherwise only the offset lift
		// plays.
		bool _scale = _item.m_Item_ScaleOffset == Vector3.zero ? false : true;

		
		float t = 0;
		while(t < 1)
		{
			_item.transf.localPosition = Vector3.Lerp(_pos1, _pos2, t);
			if(_scale){
				_item.transf.localScale = Vector3.Lerp(_scale1, _scale2, t);
			}
			yield return null;
			// Dividing by 0.1 makes the tween last about a tenth of a second.
			t += Time.deltaTime/0.1f;
		}
		
		_item.transf.localPosition = _pos2;
		if(_scale){
			_item.transf.localScale = _scale2;
		}
	}
	
	IEnumerator IItemBackScale(G_Following_Item _item)
	{
		Vector3 _scale1 = _item.transf.localScale;
		Vector3 _scale2 = _item.m_Item_ScaleDefault;
		// The shrink uses the same nonzero test as IItemOffset, so items without a scale offset
		// are left untouched.
		bool _scale = _item.m_Item_ScaleOffset == Vector3.zero ? false : true;
		
		
		float t = 0;
		while(t < 1)
		{
			// Taken again before it shrank back: the pick-up tween scales it from here.
			if(_item.transf.parent == transf) yield break;
			if(_scale){
				_item.transf.localScale = Vector3.Lerp(_scale1, _scale2, t);
			}
			yield return null;
			t += Time.deltaTime/0.1f;
		}
		
		if(_scale){
			_item.transf.localScale = _scale2;
		}
	}

}
