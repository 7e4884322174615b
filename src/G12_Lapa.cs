/*
 * Drives a hand that slides in along x to deliver a game item to the player or to collect one,
 * then slides back out. m_state tracks its progress: GetHandOn sets 0 and the finished move adds
 * one to give 1; GetHandOff sets 2 and the return move gives 3. WaitOrHide acts on states 1 and 3.
 * The current item is m_items[m_currentItem], whose _moveTimes give the time to move in (x), the
 * wait before leaving (y) and the time to move out (z). Init must run before Init_AtStart, which
 * uses the computed movePoints, and the scene's current manager gets callbacks on arrival and
 * departure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class G12_Lapa : GameObj_Base {
	public SpriteRenderer m_render;
	Transform m_Items_Point;
	public Collider2D m_Hand_Collider;
	public G01Item[] m_items;	//set item to point and move time
	public int m_currentItem = -1;
	public bool b_CustomXto; 	//set custom moveXto
	public float moveXto; 		//right border
	public float moveXoffset = -0.85f;
	/// <summary>
	/// movePoints.x is the parked x that the hand moves in from and returns to; movePoints.y is the
	/// x where it stops on screen.
	/// </summary>
	Vector3 startPos; Vector2 movePoints;
	[HideInInspector]
	public int m_state; 		//0 -> 1 -> 2 -> 3 -> 

	[HideInInspector]
	public bool m_need_Item;
	public Vector2[] m_RandomItems;
	/// <summary>
	/// Cached 0.05 s wait used before the delivered item is marked as carried on.
	/// </summary>
	WaitForSeconds w_WaitCarriOn;
	/// <summary>
	/// Set when NextItem is called while the hand is not at state 3; WaitOrHide replays the request
	/// once the hand reaches state 3.
	/// </summary>
	bool delayedNextItem;
	
	//sounds
	public ESound e_Sound_On_Screen = ESound.s_Item_OnScreen;
	public ESound e_Sound_Off_Screen = ESound.s_Item_OffScreen;
	bool b_soundOn; float f_soundOn_playTime = 0.35f;
	IEnumerator coroutine_Wait;	//delayed "GetHandOff()"
	public override void Init () {
		base.Init ();
		m_Items_Point = m_Hand_Collider.transform;
		w_WaitCarriOn = new WaitForSeconds (0.05f);
		startPos = transf.position;
		// Parked x is the right anchor plus moveXoffset, e.g. an anchor at 5 with the default
		// -0.85 gives 4.15; the stop x is moveXto when b_CustomXto is set, otherwise the anchor
		// itself.
		movePoints.x = Scene_Manager.insta.m_AnchorRight.position.x + moveXoffset;
		movePoints.y = b_CustomXto ? moveXto : Scene_Manager.insta.m_AnchorRight.position.x;
	}

	public override void Init_AtStart ()
	{
		StopAllCoroutines ();
		coroutine_Wait = null;
		m_currentItem = -1;
		// Parked off screen, as after a move out, so the first NextItem starts at once.
		m_state = 3;
		m_need_Item = false;
		delayedNextItem = false;
		// Every item is reset and shown or hidden according to its own b_enableAtStart.
		for (int i=0; i<m_items.Length; i++) {
			m_items[i]._item.Init();
			m_items[i]._item.Obj.SetActive(m_items[i]._item.b_enableAtStart);
		}
		// Each range shuffles only the slots inside its own index span, so items outside every
		// range keep their order.
		for (int i=0; i<m_RandomItems.Length; i++) {
			RandomizeItems(m_RandomItems[i]);
		}
		// The hand starts at the parked x, invisible and not clickable.
		transform.position = new Vector3 (movePoints.x, transf.position.y, transf.position.z);
		m_Hand_Collider.enabled = false;
		if(m_render != null)m_render.enabled = false;
	}
	//rand item order for managers
	void RandomizeItems(Vector2 _range){
		G01Item _set;
		for (int i=0; i<10; i++) {
			int n1 = Mathf.RoundToInt(Random.Range(_range.x, _range.y));
			int n2 = Mathf.RoundToInt(Random.Range(_range.x, _range.y));
			_set = m_items[n1]; m_items[n1] = m_items[n2]; m_items[n2] = _set;
		}
	}

	public void DefaultAllItems(){
		for (int i=0; i<m_items.Length; i++) {
			m_items[i]._item.DefaultParent();
		}
	}

	/// <summary>
	/// Resets the current item and parents it to the hand collider's transform so it moves with the
	/// hand. With _needItem false the item sits at its m_Offset to be carried in; with true the
	/// hand has just received the item and VerifyHandOff may send the hand away. m_currentItem must
	/// be a valid index.
	/// </summary>
	public void TakeItem(bool _needItem){
		m_need_Item = _needItem;
		m_Hand_Collider.enabled = false;
		m_items [m_currentItem]._item.Init_AtStart ();
		m_items [m_currentItem]._item.transf.SetParent (m_Items_Point);
		if (!_needItem) {
			m_items [m_currentItem]._item.transf.localPosition = m_items [m_currentItem]._item.m_Offset;
		} else {
			VerifyHandOff();
		}
	}

	public void SetItemNumber(int _num){
		m_currentItem = _num;
	}

	public void SetItemNumberNext(){
		m_currentItem ++;
	}

	public void SetItemNumberLast(){
		m_currentItem --;
	}

	/// <summary>
	/// Only when the hand is off screen (state 3, also after a reset) can the next item start;
	/// otherwise the request waits until the hand reaches state 3.
	/// </summary>
	public void NextItem(){
		if (m_state == 3) {
			delayedNextItem = false;
			// The index advances before TakeItem and GetHandOn, because both of them read
			// m_currentItem.
			m_currentItem++;
			TakeItem (false);
			m_items [m_currentItem]._item.Obj.SetActive (true);
			GetHandOn (false);
		} else {
			delayedNextItem = true;
		}
	}

	/// <summary>
	/// Waits _preDelay, then lerps from _pos1 to _pos2, with t growing by deltaTime/_time each
	/// frame; e.g. _time 0.5 at 60 fps takes about 30 frames. The last lerp stops short of 1, so
	/// the end position is set explicitly after the loop.
	/// </summary>
	IEnumerator IMoveHand(Vector3 _pos1, Vector3 _pos2, float _time, float _preDelay){
		if(_preDelay > 0f)yield return new WaitForSeconds(_preDelay);
		float _startTimer = Time.time;
		// b_soundOn flips once the elapsed time reaches the item's in-move time minus 0.35 s, e.g.
		// 1.0 s gives 0.65 s; this threshold comes from _moveTimes.x on both the in and out moves.
		float _needTime = m_items [m_currentItem]._moveTimes.x - f_soundOn_playTime;
		transf.position = _pos1;
		for(float t = 0f; t < 1f; t += Time.deltaTime / _time ){
			if(!b_soundOn && Time.time - _startTimer >= _needTime){
				b_soundOn = true;
			}
			transf.position = Vector3.Lerp(_pos1, _pos2, t);
			yield return null;
		}
		transf.position = _pos2;
		// Steps the state from 0 to 1 or from 2 to 3, which WaitOrHide then acts on.
		m_state ++;
		WaitOrHide ();
	}

	void WaitOrHide(){
		coroutine_Wait = null;
		if (m_state == 1) {
			Scene_Manager.insta.m_current_manager.Lapa_OnScreen();
			// A delivered item is moved from the hand onto the hand's parent so it stays behind
			// when the hand leaves; ItemCarriedOn runs 0.05 s later.
			if(!m_need_Item){ m_items[m_currentItem]._item.transf.SetParent(transf.parent); StartCoroutine(IDelayedCarrieOn()); }
			if(m_need_Item){m_Hand_Collider.enabled = true;}
			// A _moveTimes.y of 888 keeps the hand waiting with no timer and 0 sends it away at
			// once. Any other value starts IWait, but only when delivering; when collecting, the
			// hand leaves through VerifyHandOff.
			float _time = m_items[m_currentItem]._moveTimes.y;
			if(_time != 888f){	//no WaitOrHide
				if(_time == 0.0f)GetHandOff();
				else{if(!m_need_Item){coroutine_Wait = IWait(m_items[m_currentItem]._moveTimes.y); StartCoroutine(coroutine_Wait);}}
			}
		}
		// At state 3, a queued NextItem runs now in place of the off-screen event; otherwise a
		// collected item goes back to its default parent and is hidden.
		if (m_state == 3) {
			if(m_render != null)m_render.enabled = false;
			if(!delayedNextItem){
				if (m_need_Item) { m_items[m_currentItem]._item.DefaultParent(); m_items[m_currentItem]._item.Obj.SetActive (false); }
				Scene_Manager.insta.m_current_manager.Event2_Off_Screen ();
			}else{
				delayedNextItem = false; NextItem();
			}
			m_need_Item = false;
		}
	}

	IEnumerator IDelayedCarrieOn(){
		yield return w_WaitCarriOn;
		m_items [m_currentItem]._item.ItemCarriedOn ();
	}

	public void VerifyHandOff(){
		if (m_state == 1) {
			StartCoroutine (IDelayedGetHand());
		}
	}
	//delayed lapa get hand of if item was taken by droper
	IEnumerator IDelayedGetHand(){
		yield return new WaitForSeconds(0.25f);
		// Skipped if the hand has already started leaving; otherwise the pending IWait is stopped
		// so that GetHandOff does not run twice.
		if(m_state != 2){
			if (coroutine_Wait != null) StopCoroutine (coroutine_Wait);
			GetHandOff ();
		}
	}

	/// <summary>
	/// Both ends keep the current y and take their depth from startPos.z plus the item's _z_Offset.
	/// The move starts from the parked x after the item's f_preDelay, and _need records whether the
	/// hand comes to collect.
	/// </summary>
	public void GetHandOn(bool _need){
		Vector3 _pos1 = new Vector3 (movePoints.x, transf.position.y, startPos.z + m_items [m_currentItem]._z_Offset);
		Vector3 _pos2 = new Vector3 (movePoints.y, transf.position.y, startPos.z + m_items [m_currentItem]._z_Offset);
		m_state = 0; b_soundOn = false;
		if(m_render != null)m_render.enabled = true;
		SoundManager.insta.PlaySound(e_Sound_On_Screen, this); 
		StartCoroutine (IMoveHand(_pos1, _pos2, m_items [m_currentItem]._moveTimes.x, m_items[m_currentItem].f_preDelay));
		m_Hand_Collider.enabled = false;
		m_need_Item = _need;
	}

	/// <summary>
	/// Reverse path of GetHandOn, timed by _moveTimes.z with no pre-delay.
	/// </summary>
	public void GetHandOff(){
		m_state = 2;
		Vector3 _pos1 = new Vector3 (movePoints.y, transf.position.y, startPos.z + m_items [m_currentItem]._z_Offset);
		Vector3 _pos2 = new Vector3 (movePoints.x, transf.position.y, startPos.z + m_items [m_currentItem]._z_Offset);
		SoundManager.insta.PlaySound (e_Sound_Off_Screen, this);
		StartCoroutine (IMoveHand (_pos1, _pos2, m_items [m_currentItem]._moveTimes.z, 0f));
	}
	//if item will be placed by someone else or Droped
	IEnumerator IWait(float _timer){
		yield return new WaitForSeconds (_timer);
		GetHandOff ();
	}

	/// <summary>
	/// These getters index m_currentItem directly, so they need a valid index; Init_AtStart sets it
	/// to -1.
	/// </summary>
	public G_Following_Item GetCurrentItem(){
		return m_items [m_currentItem]._item;
	}

	public int GetCurrentItemNumber(){
		return m_currentItem;
	}

	public Vector3 GetCurrentItemMoveTimes(){
		return m_items [m_currentItem]._moveTimes;
	}
}
