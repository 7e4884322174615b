/*
 * A pooled banana that falls under physics from a spawn point. When its trigger meets an empty
 * basket while the banana is at least 0.1 above it, the banana glides to the basket's m_Point_0.
 * It is then parented to the basket and spun 360° while shrinking into m_Point_In. On arrival it
 * counts as a completed job and returns to the pool. e_State steps through fall, busket_0,
 * basket_In and none, and each glide ends in On_Target_Position. Leaving a "Finish" trigger plays
 * the sea sound and deactivates the banana.
 */
using UnityEngine;
using System.Collections;

public class g_11_Banan : GameObj_Base
{
//#####################################################
	public Rigidbody2D m_rig;
	public Collider2D m_col;
	private g_11_Busket m_Busket;
	public Vector2 v_Busket_follow_Time = new Vector2 (0.15f, 0.25f);
	public Vector3 m_Busket_Scale_0 = new Vector3 (0.85f, 0.85f, 0.85f);
	public Vector3 m_Busket_Scale_In = new Vector3 (0.1f, 0.1f, 0.1f); 

	private EState e_State;
	public enum EState
	{
		none,
		fall,
		busket_0,
		basket_In,
	}
//#####################################

	public AudioClip a_Banan_in_Sea;

	public override void Init_AtStart()
	{
		// Restores the spawn parent, because catching reparents the banana to the basket.
		transf.SetParent (m_parent);

		// The link is cleared on both sides so the basket can catch another banana.
		if (m_Busket != null)
		{
			m_Busket.m_Banan = null;
			m_Busket = null;
		}

		Obj.SetActive (false);
	}

	public void Spawn(Transform _resp)
	{
		m_Busket = null;
		// Resetting velocity keeps a reused banana from carrying its previous fall speed.
		m_rig.velocity = Vector2.zero;
		m_col.enabled = true;
		transf.position = _resp.position;
		transf.rotation = _resp.rotation;
		transf.localScale = Vector3.one;
		e_State = EState.fall;
		m_rig.simulated = true;

		Obj.SetActive (true);
	}

	public void BreakBusket()
	{
		// A catch can be cancelled only during the first glide; once basket_In is reached, the
		// catch is final.
		if (e_State == EState.busket_0)
		{
			// Stopping the glide and restoring physics and the collider make the banana fall again
			// from where it is.
			StopAllCoroutines ();
			m_Busket.m_Monkey.Catching (false);
			m_Busket.m_Banan = null;
			m_Busket = null;
			e_State = EState.fall;
			m_rig.simulated = true;
			m_col.enabled = true;
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag ("Target"))
		{
			// For sec:
			// A basket holds one banana at a time, so only an empty one catches.
			if (transf.position.y - col.transform.position.y >= 0.1f && col.GetComponent <g_11_Busket>().m_Banan == null)
			{
				m_Busket = col.GetComponent <g_11_Busket>();
				m_Busket.m_Banan = this;
				e_State = EState.busket_0; // для отмены коллинга с Monkey
				m_Busket.m_Monkey.Catching (true);
				// First leg: world position, v_Busket_follow_Time.x (0.15 s), no rotation, scaling
				// to 0.85.
				StartCoroutine (I_Item_Move_To_Target_Position (transf.position, m_Busket.m_Point_0, 
					false, v_Busket_follow_Time.x, 0, m_Busket_Scale_0));
			}
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.CompareTag ("Finish"))
		{
			SoundManager.insta.PlaySound (a_Banan_in_Sea, this);
			Obj.SetActive (false);
		}
	}

	//***************************************************
	// Банан встречает корзину

	// Perehod 0
	private IEnumerator I_Item_Move_To_Target_Position (Vector3 _pos1, Transform _target, bool _localPos, float _timeMove, float _Zrotation, Vector3 _scale)
	{
		// With the collider and physics off, the banana neither falls nor retriggers during the
		// glide.
		m_col.enabled = false;
		m_rig.simulated = false;
		var pos1 = _pos1;
		var rot1 = transf.rotation;
		var scale1 = transf.localScale;
		var scale2 = _scale;

		// The loop lasts about _timeMove and stops with t just below 1, so the exact target values
		// are set after it.
		for (var t = 0f; t < 1; t += Time.deltaTime / _timeMove)
		{
			// z comes from the start position, so only x and y move.
			if (_localPos == false)	transf.position = Vector3.Lerp (pos1, new Vector3 (_target.position.x, _target.position.y, pos1.z), t);
			else transf.localPosition = Vector3.Lerp (pos1, new Vector3 (_target.localPosition.x, _target.localPosition.y, pos1.z), t);
			// The rotation is applied relative to the starting rotation; 360 over the second leg
			// gives one full turn.
			if (_Zrotation != 0) transf.rotation = rot1 * Quaternion.Euler (new Vector3 (0, 0, _Zrotation * t));
			transf.localScale = Vector3.Lerp (scale1, scale2, t);

			yield return null;
		}
		if (_localPos == false)	transf.position = new Vector3 (_target.position.x, _target.position.y, pos1.z);
		else transf.localPosition = new Vector3 (_target.localPosition.x, _target.localPosition.y, pos1.z);
		if (_Zrotation != 0) transf.rotation = rot1 * Quaternion.Euler (new Vector3 (0, 0, _Zrotation));
		transf.localScale = scale2;

		On_Target_Position (); // check oт какого состояния
	}

    private void On_Target_Position()
    {
	    switch (e_State)
    	{
			// Банан зашел в корзину
			case EState.busket_0:
			e_State = EState.basket_In;
			// Parenting to the basket makes the local-space second leg follow the basket if the
			// monkey moves.
			transf.SetParent (m_Busket.transf);
			transf.localPosition = m_Busket.m_Point_0.transform.localPosition;
			// The monkey is frozen for the second leg and released when the banana arrives.
			m_Busket.m_Monkey.Block (true);
			m_Busket.m_Monkey.Catching (false);
			StartCoroutine (I_Item_Move_To_Target_Position (transf.localPosition, m_Busket.m_Point_In, 
				true, v_Busket_follow_Time.y, 360, m_Busket_Scale_In));
			break;

		case EState.basket_In:
			// Банан в корзине
			e_State = EState.none;
			m_Busket.m_Monkey.Block (false);
			Scene_Manager.insta.ItemPlaced (transf.position, ESound.s_Magic_2_banan); // тут тоже звук push для банана
			Scene_Manager.insta.m_current_manager.JobComplite();
			break;
		}

		// After the last leg, Init_AtStart unparents the banana, clears the basket link and
		// returns it to the pool.
		if (e_State == EState.none) Init_AtStart();
	}
}
