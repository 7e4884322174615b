/*
 * Handles scissors used to cut along a G12_Line. When dropped with the cut point over a valid
 * target, the scissors glide to the line's Point_0, then cut to Point_2 with the blade snapping
 * and dust playing. On arrival they complete the line, report the job and free themselves. e_State
 * tells On_Target_Position which leg has just ended. Touching a collider tagged GameController
 * instead moves the scissors to that collider and reports them as taken.
 */
using UnityEngine;
using System.Collections;

public class G12_Scissors : G_Following_Item {
	public enum EState {none, toPoint0, toPoint2}
	public Transform m_Cut_Point;
	public Transform m_Blade;
	public Vector2 m_Angles = new Vector2 (52, 5);
	public float f_CutSpeed = 250f;
	public ParticleSystem m_Dust_PS;
	public AudioClip a_Cutting_Sound;


	private float f_Angle_offset;
	private G12_Line m_Line;
	private EState e_State;

	public override void Init ()
	{
		base.Init ();
		m_Dust_PS.Stop ();
		// Blade swing span; the defaults 52 and 5 give 47 degrees.
		f_Angle_offset = m_Angles.x - m_Angles.y;
	}

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		m_enabled = false; m_Line = null;
		m_Dust_PS.Stop ();
		m_Blade.localRotation = Quaternion.Euler(new Vector3(0, 0, m_Angles.x));
	}

	public override void ItemCarriedOn ()
	{
		base.ItemCarriedOn ();
		// The spot where the hand left the item becomes its respawn point.
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider (true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen ();
	}

	public override void Taken ()
	{
		base.Taken ();
		Scene_Manager.insta.m_current_manager.ItemTaken ();
		e_State = EState.none; m_enabled = false;
	}

	public override void ItemFree ()
	{
		// The target check uses the cut point, not the item's own position.
		if (Verify (m_Cut_Point.position)) {
			m_Line = m_target.GetComponent<G12_Line>();
			e_State = EState.toPoint0;
			StartCoroutine(I_Item_Move_To_Target_Position(m_Line.m_Point_0.position, 0.25f, transf.rotation));

		} else {
			base.ItemFree ();
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}

	public override void On_Target_Position ()
	{
		if (e_State == EState.toPoint0) {
			m_enabled = true; e_State = EState.toPoint2;
			m_Dust_PS.Play();
			SoundManager.insta.PlaySound(a_Cutting_Sound, this);
			StartCoroutine(I_Item_Move_To_Target_Position(m_Line.m_Point_2.position, f_Activated_speed, transf.rotation));
		} else if (e_State == EState.toPoint2) {
			m_Blade.localRotation = Quaternion.Euler(new Vector3(0, 0, m_Angles.x));
			m_enabled = false; e_State = EState.none;
			m_Dust_PS.Stop();
			m_Line.Complite();
			// The effect plays at the completed object's position, not at the scissors.
			Scene_Manager.insta.ItemPlaced(m_Line.m_CompliteObj.transf.position, ESound.s_Magic_1);
			Scene_Manager.insta.m_current_manager.JobComplite();
			base.ItemFree();
		}
	}

	public override void On_Resp ()
	{
		// Once the job counter equals i_Need_Jobs_Counter, the scissors stay untakeable after a
		// respawn.
		if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter) {} else {
			b_mayTaken = true;
		}
	}

	void LateUpdate () {
		if (!m_enabled)
			return;
		// PingPong swings the angle from m_Angles.x down to m_Angles.y and back; with the
		// defaults, Time.time*250 over a span of 47 gives one full swing in 2*47/250, about 0.38
		// s.
		m_Blade.localRotation = Quaternion.Euler( new Vector3 (0, 0, m_Angles.x - Mathf.PingPong (Time.time * f_CutSpeed, f_Angle_offset)));
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("GameController")) {
			// Both colliders are turned off so the trigger cannot fire again during the glide.
			m_enabled = false; EnableCollider(false); col.enabled = false;
			StartCoroutine(IFollowToHand(col.transform.position));
		}
	}

	/// <summary>
	/// Glides over 0.2 s to the collider's position plus m_Offset, keeping its own depth, then
	/// reports Taken; Game_1_2_manager responds by having the hand take the item.
	/// </summary>
	IEnumerator IFollowToHand(Vector2 _targetPos){
		Vector3 pos1 = transf.position;
		Vector3 pos2 = new Vector3(_targetPos.x, _targetPos.y, transf.position.z) + m_Offset;
		for(float t = 0f; t < 1f; t += Time.deltaTime/0.2f){
			transf.position = Vector3.Lerp(pos1, pos2, t);
			yield return null;
		}
		Scene_Manager.insta.m_current_manager.Taken ();
	}
}
