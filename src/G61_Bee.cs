/*
 * Drives one bee: it flies from its spawn point toward its target hive's bee point, takes hits
 * while approaching, and once its health runs out it turns and flies back to the spawn point at
 * double speed before hiding itself. Spawn restores health from the value saved in Init and raises
 * the scene's item counter. Complite lowers that counter again. Hitted reports a finished job and
 * swaps the mover to its faster speed.
 */
using UnityEngine;

public class G61_Bee : GameObj_Base
{
	public int i_Health = 10;
	public float f_FlySpeed = 1.0f;
	public bool b_Big;
	public SpriteObjAnimation m_Animator;
	public Local_move m_LocMover;
	private Vector2 v_MoverSpeed;
	public G61_Hive m_TargetHive;

	private Vector3 v_Spawn_point;
	private int i_health_def;
	private bool b_ToHive;

	public override void Init()
	{
		base.Init();
		i_health_def = i_Health;
		// x keeps the mover's base speed for the approach, and y keeps double that speed for the
		// retreat after Hitted.
		v_MoverSpeed = new Vector2(m_LocMover._Speed, m_LocMover._Speed * 2);
	}
	public override void Init_AtStart ()
	{
		m_enabled = false;
		Obj.SetActive(false);
	}
	public void Spawn(Vector3 _pos, G61_Hive _targetHive)
	{
		v_Spawn_point = _pos;
		transf.position = v_Spawn_point;
		m_TargetHive = _targetHive;
		i_Health = i_health_def;
		// Sign of spawn x minus hive x: a bee spawned at x=3 for a hive at x=0 gets scale +1.
		// Hitted uses the opposite sign, so the sprite turns around when the bee retreats.
		m_LocMover.transf.localScale = new Vector3(Mathf.Sign(v_Spawn_point.x - m_TargetHive.transf.position.x), 1, 1);
		b_ToHive = true;
		m_enabled = true;
		m_LocMover._Speed = v_MoverSpeed.x;
		Obj.SetActive(true);
		m_Animator.PlayAnimation();
		Scene_Manager.insta.m_current_manager.ItemCounter(1);
	}
	public override void Touched ()
	{
		if(b_ToHive)
		{
			// Only touches during the approach count, so a retreating bee cannot reach Hitted and
			// report JobComplite a second time.
			i_Health --;
			if(i_Health <= 0)
			{
				Hitted();
			}
		}
	}
	private void Hitted()
	{
		Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
		m_LocMover.transf.localScale = new Vector3(Mathf.Sign(m_TargetHive.transf.position.x - v_Spawn_point.x), 1, 1);

		Scene_Manager.insta.m_current_manager.JobComplite();
		m_LocMover._Speed = v_MoverSpeed.y;

		b_ToHive = false;
	}
	private void LateUpdate () 
	{
		if(m_enabled)
		{
			if(b_ToHive)
			{
				Vector2 dir = ((Vector2)m_TargetHive.m_Bee_point.position - (Vector2)transf.position).normalized;
				// Within 0.25 units of the bee point the bee moves at half speed but never stops,
				// so it hovers around the hive until hit.
				if (((Vector2)m_TargetHive.m_Bee_point.position - (Vector2)transf.position).magnitude <= 0.25f)
				{
					transf.position += Find.dt * f_FlySpeed * 0.5f * (Vector3)dir;
				}
				else
				{
					transf.position += Find.dt * f_FlySpeed * (Vector3)dir;
				}
			}
			else
			{
				Vector2 dir = ((Vector2)v_Spawn_point - (Vector2)transf.position).normalized;
				transf.position += Find.dt * f_FlySpeed * 2.0f * (Vector3)dir;
				// The arrival test runs after the step, with a 0.2 unit tolerance so the bee need
				// not land exactly on the spawn point.
				if(((Vector2)transf.position - (Vector2)v_Spawn_point).magnitude <= 0.2f)
				{
					Complite();
				}
			}
		}
	}
	public override void Complite ()
	{
		Scene_Manager.insta.m_current_manager.ItemCounter(-1);
		Obj.SetActive(false);
	}

}
