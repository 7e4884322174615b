/*
 * A hand-dragged axe that cuts along a target line. When ItemFree is called and Verify accepts the
 * cut point, the axe moves to the line's m_Point_0, then sweeps to m_Point_2 while the blade rocks
 * and dust plays. On_Target_Position branches on e_State to run each leg's end, and the second leg
 * completes the line and reports a finished job. A trigger with a "GameController"-tagged collider
 * pulls the axe onto that collider instead.
 */
using UnityEngine;
using System.Collections;

public class G12_Axe : G_Following_Item
{
	public Transform m_Cut_Point;
	public Transform m_Blade;
	public ParticleSystem m_Dust_PS;
	public Vector2 m_Angles = new Vector2 (52, 5);
	public float f_CutSpeed = 250;
	private float f_Angle_offset;
	private G12_Line m_Line;
	public AudioClip a_Cutting_Sound;

	private EState e_State;
	public enum EState
	{
		none,
		toPoint0,
		toPoint2,
	}

	public override void Init ()
	{
		base.Init ();
		m_Dust_PS.Stop ();
		// Rocking range for LateUpdate: with the default m_Angles (52, 5) this is 47, so the blade
		// swings between 52 and 5 degrees.
		f_Angle_offset = m_Angles.x - m_Angles.y;
	}

	public override void Init_AtStart()
	{
		base.Init_AtStart ();
		m_enabled = false;
		m_Line = null;
		m_Dust_PS.Stop ();
		// Resets the blade to the rest angle so a new round never starts mid-swing.
		m_Blade.localRotation = Quaternion.Euler (new Vector3 (0, 0, m_Angles.x));
	}

	public override void ItemCarriedOn ()
	{
		base.ItemCarriedOn ();
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider (true);

		Scene_Manager.insta.m_current_manager.Event1_On_Screen ();
	}

	public override void Taken ()
	{
		base.Taken ();
		Scene_Manager.insta.m_current_manager.ItemTaken();
		e_State = EState.none;
		m_enabled = false;
	}

	public override void ItemFree ()
	{
		// If Verify accepts the cut point, the axe is sent to the line and the base release is
		// skipped.
		if (Verify (m_Cut_Point.position) == true)
		{
			// Launch to line
			m_Line = m_target.GetComponent<G12_Line>();
			// The state is set before the move starts, so the arrival handler treats it as the
			// first leg, which lasts 0.25.
			e_State = EState.toPoint0;
			StartCoroutine (I_Item_Move_To_Target_Position ( m_Line.m_Point_0.position, 0.25f, transf.rotation ));
		}
		else
		{
			base.ItemFree ();
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}

	public override void On_Target_Position()
	{
		if (e_State == EState.toPoint0)
		{
			m_enabled = true;
			e_State = EState.toPoint2;

			// particle & cut sound
			m_Dust_PS.Play();
			SoundManager.insta.PlaySound (a_Cutting_Sound, this);

			// The second leg passes f_Activated_speed where the first leg passed 0.25.
			StartCoroutine (I_Item_Move_To_Target_Position (  m_Line.m_Point_2.position, f_Activated_speed, transf.rotation));
		}
		else if (e_State == EState.toPoint2)
		{
			// LateUpdate stops once m_enabled is false, so the rest angle is set here; otherwise
			// the blade would stay wherever PingPong left it.
			m_Blade.localRotation = Quaternion.Euler (new Vector3 (0, 0, m_Angles.x));
			m_enabled = false;
			e_State = EState.none;

			m_Dust_PS.Stop();
			Scene_Manager.insta.ItemPlaced (m_Line.m_CompliteObj.transf.position, ESound.s_Magic_1);
			m_Line.Complite ();
			Scene_Manager.insta.m_current_manager.JobComplite ();

			base.ItemFree ();
		}
	}

	public override void On_Resp ()
	{
		// Once the manager's job counter reaches i_Need_Jobs_Counter, the respawned axe can no
		// longer be picked up.
		if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
		{
			b_mayTaken = false;
		}
		else
		{
			b_mayTaken = true;
		}
	}

	private void LateUpdate()
	{
		if (m_enabled == false) return;

		// Example: Time.time 0.1 × 250 = 25, and PingPong over 47 gives 25, so the angle is 52 −
		// 25 = 27.
		m_Blade.localRotation = Quaternion.Euler (new Vector3 (0, 0
			, m_Angles.x - Mathf.PingPong(Time.time * f_CutSpeed , f_Angle_offset)));
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag ("GameController"))
		{
			// Отмена изза приросоединение к руке
			m_enabled = false;
			EnableCollider (false);
			// Disabling the hand collider stops it from triggering again during the 0.2 s pull.
			col.enabled = false;
			StartCoroutine (IFollowToHand (col.transform.position));
		}
	}

	private IEnumerator IFollowToHand(Vector2 _targetPos)
	{
		var pos1 = transf.position;
		// The collider's z is replaced by the axe's own z so depth is kept, then m_Offset is
		// added.
		var pos2 = new Vector3 (_targetPos.x, _targetPos.y, transf.position.z) + m_Offset;
		// t grows by deltaTime/0.2, so the pull lasts about 0.2 s before the manager's Taken is
		// called.
		for (var t=0f; t<1; t+= Time.deltaTime/0.2f)
		{
			transf.position = Vector3.Lerp (pos1, pos2, t);
			yield return null;
		}
		Scene_Manager.insta.m_current_manager.Taken();
	}

}
