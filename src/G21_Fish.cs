/*
 * Moves a fish sprite sideways at a random speed from its spawn point until it passes the screen
 * edge, then detaches and hides it.
 */
using UnityEngine;

public class G21_Fish : GameObj_Base 
{
	public Transform m_Spawn_tr;
	public SpriteRenderer m_render;
	private Vector2 v_X_range_game;
	public Vector2 v_SpeedRange = Vector2.one;
	private Vector3 v_speed = Vector3.zero;

	public override void Init()
	{
		base.Init();
		// Despawn limits are the left and right anchor x values scaled by 1.2; with a right anchor
		// at x 5 the limit is 6.
		v_X_range_game = new Vector2(Scene_Manager.insta.m_AnchorLeft.position.x * 1.2f,Scene_Manager.insta.m_AnchorRight.position.x * 1.2f);	
	}
	public override void Init_AtStart ()
	{
		transf.SetParent(m_parent);
		transf.rotation = Quaternion.identity;
		Obj.SetActive(false);
	}
	public override void Spawn(Vector3 _pos)
	{
		transf.SetParent(m_Spawn_tr);
		transf.localPosition = _pos;
		// A fish spawned at positive local x swims left with an unflipped sprite; one at zero or
		// negative x swims right, flipped.
		m_render.flipX = _pos.x > 0? false: true;
		v_speed.x = (_pos.x > 0? -1: 1)*Random.Range(v_SpeedRange.x,v_SpeedRange.y);
		Obj.SetActive(true);
		m_enabled = true;
	}
	void LateUpdate ()
	{
		if(m_enabled) 
		{
			transf.position += Find.dt*v_speed;
			if(v_speed.x < 0 && transf.position.x < v_X_range_game.x || v_speed.x > 0 && transf.position.x > v_X_range_game.y) 
			{
				Init_AtStart();
			}
		}
	}
}
