/*
 * Turns a sprite in fixed steps while the player drags a finger over its colliders in the allowed
 * direction, and shrinks it as it turns. It tells the linked G_Following_Item whether work is
 * going on. A point gesture that first lands on a collider in m_ArrowCollidersMask starts a slide.
 * Each later hit compares the angle of the new point with the last one around transf, then either
 * rotates or stops the work. Leaving the colliders ends the slide, a swipe ends it and also
 * cancels the target's work, and EndRotation retires the component.
 */
using UnityEngine;

public class G2_Arrows : TouchReceiver 
{
	private Camera m_Camera;
	public G_Following_Item m_target_script;
	public Transform m_Sprite;
	private SpriteRenderer m_SpriteRender;

	//может ли вращать только в одну сторону
	public float f_rot_speed = -1f;
	//меняется ли масштаб (уменьшается ли) при вращении
	public bool b_Use_Scale = true;
	/// <summary>
	/// x is the start scale, y the minimum and z the amount shrunk per second of turning.
	/// </summary>
	public Vector3 f_scale = new Vector3(1f, 0.5f, 1f); // x - нач, y - мин, z - коэфф уменьш (для времени)
	public bool b_decrise = true;

	/// <summary>
	/// True from a point gesture that hit a collider until the next miss or swipe; only while it is
	/// true does movement turn the sprite.
	/// </summary>
	private bool m_Slided;
	public LayerMask m_ArrowCollidersMask;
	private RaycastHit2D hitInfo;
	private Vector2 m_lastGesturePos = new Vector2(111f, 111f);

	/// <summary>
	/// Built from f_rot_speed in Init and SetRotationSpeed; each accepted gesture multiplies the
	/// sprite's local rotation by it once, so the step is per gesture, not per second.
	/// </summary>
	private Quaternion q_rot_speed;
	private float f_current_scale;
	private Vector3 v_start_scale;

	/// <summary>
	/// Must run before Init_AtStart, which applies v_start_scale; m_Sprite has to be assigned by
	/// then because its SpriteRenderer is fetched without a check.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		m_Camera   = Camera.main;

		m_SpriteRender = m_Sprite.GetComponent<SpriteRenderer>();

		q_rot_speed = Quaternion.Euler(new Vector3(0f,0f,f_rot_speed));

		v_start_scale = new Vector3(f_scale.x,f_scale.x,f_scale.x);
	}

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();

		if(m_Sprite != null)
		{
			m_Sprite.localScale = v_start_scale;
		}

		f_current_scale = f_scale.x;
		m_Slided = false;
		m_enabled = true;
	}

	/// <summary>
	/// Unlike Init_AtStart, this leaves m_Slided and m_enabled as they are.
	/// </summary>
	public void ReinitScale()
	{
		v_start_scale = new Vector3(f_scale.x,f_scale.x,f_scale.x);
		f_current_scale = f_scale.x;
		m_lastGesturePos = new Vector2(111f, 111f);
		if(m_Sprite != null)
		{
			m_Sprite.localScale = v_start_scale;
		}
	}

	public void SetRotationSpeed(float _speed)
	{
		f_rot_speed = _speed;
		q_rot_speed = Quaternion.Euler(new Vector3(0f,0f,f_rot_speed));
		f_current_scale = f_scale.x;

		// Mathf.Sign returns 1 for zero, so only a negative speed leaves the sprite unflipped.
		m_SpriteRender.flipX = (Mathf.Sign(_speed) == -1)? false : true;
	}

	public override void OnGesture(CGesture gesture)
	{
		if(!m_enabled)
		{
			return;
		}

		base.OnGesture(gesture);

		if(gesture.type == CGesture.EType.point)
		{
			if(!m_Slided)
			{
				Vector2 v_point = m_Camera.ScreenToWorldPoint(gesture.endPoint);
				hitInfo = Physics2D.Raycast(v_point, Vector2.zero, 0.1f, m_ArrowCollidersMask);

				if(hitInfo)
				{
					m_Slided = true;
					m_lastGesturePos = v_point;
				}
			}
			else
			{
				Vector2 v_point = m_Camera.ScreenToWorldPoint(gesture.endPoint);
				hitInfo = Physics2D.Raycast(v_point, Vector2.zero, 0.1f, m_ArrowCollidersMask);
				
				if(hitInfo)
				{
					// FromToRotation turns the vector to the new point into the vector to the last
					// one, so for points in the XY plane the sign of qRot.z gives which way the
					// drag turned; the drag must turn the same way as the step, otherwise work is
					// switched off. With f_rot_speed zero neither branch runs.
					Quaternion qRot = Quaternion.FromToRotation((Vector3)v_point - transf.position,(Vector3)m_lastGesturePos - transf.position);
					
					if(f_rot_speed < 0f)
					{
						if(qRot.z > 0f)
						{
							StartRotation();
						}
						else
						{
							if(m_target_script != null)
								m_target_script.WorkSetup(false);
						}
					}
					if(f_rot_speed > 0f)
					{
						if(qRot.z < 0f)
						{
							StartRotation();
						}
						else
						{
							if(m_target_script != null)
								m_target_script.WorkSetup(false);
						}
					}

					m_lastGesturePos = v_point;
				}
				else
				{
					m_Slided = false;
					if(m_target_script != null)
					{
						m_target_script.WorkSetup(false);
					}
				}

			}
		}
		
		if(gesture.type == CGesture.EType.swipe)
		{
			if(m_Slided)
			{
				m_Slided = false;
				
				if(m_target_script != null)
				{
					m_target_script.WorkSetup(false);
					m_target_script.WorkCancel();
				}
			}
		}
	}
	
	/// <summary>
	/// Example with f_scale (1, 0.5, 1) and Time.deltaTime 0.02: each call removes 0.02, so 25
	/// calls take the scale from 1 down to its floor of 0.5.
	/// </summary>
	private void StartRotation()
	{
		m_Sprite.localRotation *= q_rot_speed;
		if(m_target_script != null)
		{
			m_target_script.WorkSetup(true);
		}

		// Scale falls by f_scale.z per second of turning, down to f_scale.y.
		f_current_scale = Mathf.Max(f_scale.y, f_current_scale - f_scale.z * Time.deltaTime);

		if(b_Use_Scale)
			m_Sprite.localScale = new Vector3(f_current_scale, f_current_scale, f_current_scale);
	}

	/// <summary>
	/// After this, OnGesture returns at once because m_enabled is false; the target hears
	/// WorkComplite before the object leaves the input controller and is hidden.
	/// </summary>
	public void EndRotation()
	{
		//Скрипт больше не работает
		m_enabled = false;
		//Текущий скрипт с данным таргет-скриптом больше не работает
		if(m_target_script != null)
		{
			m_target_script.WorkComplite();
		}
		InputClass.insta.RemoveController(this);
		Obj.SetActive(false);
	}
	
}
