/*
 * Keeps a vertical column of draggable items on a panel that slides in from the right screen
 * anchor and back out past it. SetItems reparents and stacks a given list, StartMove animates the
 * panel between its two x positions and reports to the owning Game_Manager when done, and
 * RemoveItem closes the gap a taken item leaves. Items are locked (b_mayTaken false) while the
 * panel moves and while the column slides, and unlocked when the slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G13_Panel_RightSide : GameObj_Base 
{
	public AnimationCurve m_Move_Curve;
	public ESound a_On_Sound = ESound.Panel_On_Screen;
	public ESound a_Off_Sound = ESound.Panel_Off_Screen;
	public float f_MoveTime = 0.5f,f_SlideTime = 0.2f;
	public Vector3 v_Items_range = new Vector3(0.6f,0.3f,-0.25f);
	/// <summary>
	/// x is the on-screen x and y the off-screen x, each the right anchor's x plus the matching
	/// m_Offset component.
	/// </summary>
	private Vector2 movePoints;

	public Game_Manager m_GameManager;
	public List<G_Following_Item> m_Items;

	public override void Init () 
	{
		base.Init();
		movePoints = new Vector2(Scene_Manager.insta.m_AnchorRight.position.x + m_Offset.x, Scene_Manager.insta.m_AnchorRight.position.x + m_Offset.y);
		Init_AtStart();
	}
	public override void Init_AtStart ()
	{
		transf.position = new Vector3(movePoints.y,transf.position.y,transf.position.z);
		if(m_Items != null && m_Items.Count > 0) 
		{
			for(int i = 0; i < m_Items.Count; i++) 
			{
				m_Items[i].Init_AtStart();
				m_Items[i].Obj.SetActive(false);
			}
		}
		m_Items.Clear();
		Obj.SetActive(false);
	}
	public void SetItems (List<G_Following_Item> _items)
	{
		if(m_Items != null && m_Items.Count > 0) 
		{
			for(int i = 0; i < m_Items.Count; i++) 
			{
				m_Items[i].Init_AtStart();
				m_Items[i].Obj.SetActive(false);
			}
		}
		m_Items.Clear();

		if(_items != null) 
		{
			for(int i = 0; i < _items.Count; i++) 
			{
				m_Items.Add(_items[i]);
			}
			for(int i = 0; i < m_Items.Count; i++) 
			{
				m_Items[i].transf.SetParent(transf);
				// Items stack upward from the panel origin: with the default range, item 2 sits at
				// local y 0.6 + 2*0.3 = 1.2 and z -0.25.
				m_Items[i].transf.localPosition = new Vector3(0,v_Items_range.x + i*v_Items_range.y,v_Items_range.z);
				m_Items[i].Obj.SetActive(true);
			}
		}
	}
	public void StartMove (bool _onScreen)
	{
		// Snaps to the opposite end first, so each move starts from a known end point.
		transf.position = new Vector3(_onScreen? movePoints.y: movePoints.x,transf.position.y,transf.position.z);
		SoundManager.insta.PlaySound(_onScreen? a_On_Sound: a_Off_Sound,this);
		if(!Obj.activeSelf) Obj.SetActive(true);
		StartCoroutine(IMove(transf.position,new Vector3(_onScreen? movePoints.x: movePoints.y,transf.position.y,transf.position.z),_onScreen));
	}
	private IEnumerator IMove (Vector3 _pos1, Vector3 _pos2, bool _onScreen)
	{
		UnBlockItems(false);
		Vector3 _offset = _pos2 - _pos1;
		for(float t = 0; t < 1; t+= Time.deltaTime/f_MoveTime) 
		{
			// The curve scales the whole offset, so curve values above 1 overshoot the target; the
			// loop exits before t reaches 1, and the line after it snaps to the exact end point.
			transf.position = _pos1 + _offset * m_Move_Curve.Evaluate(t);
			yield return null;
		}
		transf.position = _pos2;
		if(_onScreen) ItemsEnable();
		// Reports completion under the key "panel_R" together with the direction of the move.
		if(m_GameManager != null) m_GameManager.Complite("panel_R",_onScreen);
	}
	private void ItemsEnable ()
	{
		for(int i = 0; i < m_Items.Count; i++) 
		{
			m_Items[i].ItemCarriedOn();
		}
	}
	public void UnBlockItems (bool _value)
	{
		for(int i = 0; i < m_Items.Count; i++) 
		{
			m_Items[i].b_mayTaken = _value;
		}
	}
	public void RemoveItem (G_Following_Item _item)
	{
		int index = 0;

		for(int i = 0; i < m_Items.Count; i++) 
		{
			if(m_Items[i] == _item) 
			{
				m_Items.RemoveAt(i);
				index = i;
				break;
			}
		}
		if(index <= m_Items.Count) StartCoroutine(ISlideUpItems(index));
		else UnBlockItems(true);
	}
	private IEnumerator ISlideUpItems (int _num)
	{
		Vector3[] _oldPos = new Vector3[m_Items.Count-_num];
		Vector3[] _newPos = new Vector3[m_Items.Count-_num];

		for(int i = _num; i < m_Items.Count; i++) 
		{
			int n = i-_num;
			_oldPos[n] = m_Items[i].transf.localPosition;
			// Each item above the removed slot drops by one row spacing to fill it, and its new
			// world position becomes its respawn point once the slide ends.
			_newPos[n] = m_Items[i].transf.localPosition - new Vector3(0,v_Items_range.y,0);
		}
		for(float t = 0; t < 1; t+= Time.deltaTime/f_SlideTime) 
		{
			for(int i = _num; i < m_Items.Count; i++) 
			{
				int n = i-_num;
				m_Items[i].transf.localPosition = Vector3.Lerp(_oldPos[n],_newPos[n],t);
			}
			yield return null;
		}
		for(int i = _num; i < m_Items.Count; i++) 
		{
			int n = i-_num;
			m_Items[i].transf.localPosition = _newPos[n];
			m_Items[i].NewRespPoint(m_Items[i].transf.position);
		}
		UnBlockItems(true);
	}
	/// <summary>
	/// Places the panel on screen at once, with no animation, sound or completion report, and
	/// enables the items in their stacked places.
	/// </summary>
	public void GetFakeRespPos (List<G_Following_Item> _items)
	{
		SetItems(_items);
		transf.position = new Vector3(movePoints.x,transf.position.y,transf.position.z);
		ItemsEnable();
	}
}
