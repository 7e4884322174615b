/*
 * The touch-driven monkey that carries the basket. OnGesture maps a point gesture left or right of
 * the monkey to f_speed −1 or +1 and mirrors the body to face that way. Touch end or cancel sets
 * the speed to 0. LateUpdate moves the monkey by m_Move_Speed × f_speed while m_enabled. Block,
 * Catching, CollectBananas, Frozen and Think_Bubble are called by the banana and the manager.
 * Those that drive Animator triggers are skipped while the object is inactive.
 */
using UnityEngine;

public class g_11_Monkey : TouchReceiver
{
    public Camera m_Camera;
    public Animator m_Animator;
    public Transform m_Monkey_Body;
	public g_11_Busket m_Busket;


	public Vector3 m_Move_Speed;
	private float f_speed;
	private float f_dir;
	private bool b_block_rotate;

	public TimeScale m_Think_Bubble;
	public Transform m_Bubble;
	public Transform m_House;
	private Vector3 v_resp_pos;

	public AudioClip a_Move_Sound;

	public override void Init ()
	{
		base.Init ();
		b_block_rotate = false;
		// The position captured here is restored on every Init_AtStart.
		v_resp_pos = transf.position;
	}

    public override void Init_AtStart()
    {
		m_enabled = true;
		f_speed = 0;
		f_dir = 1;
		transf.localScale = Vector3.one;
		transf.position = v_resp_pos;
		StopCoroutine("IBlockRotate");
		// The bubble stays hidden at zero scale until Think_Bubble calls StartScale.
		m_Think_Bubble.transf.localScale = Vector3.zero;
		m_Think_Bubble.Obj.SetActive( false );

		// Rebind followed by resetting every trigger ensures no trigger queued in the previous
		// round fires; then idle is set.
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			// Idle
			m_Animator.Rebind ();
			m_Animator.ResetTrigger ("_idle_B");
			m_Animator.ResetTrigger ("_run_B");

			m_Animator.ResetTrigger ("_catch_On");
			m_Animator.ResetTrigger ("_catch_Off");

			m_Animator.ResetTrigger ("_collect");
			m_Animator.ResetTrigger ("_sad");
			m_Animator.ResetTrigger ("_idle_Happy");

			m_Animator.SetTrigger ("_idle_B");
		}
    }

	public override void OnGesture (CGesture gesture)
	{
		// A touch outside m_Resolution is ignored, except its end phase, which stops the monkey
		// below.
		m_InZone = m_Resolution.Contains (gesture.endPoint);
		if (m_InZone == false && gesture.phase != TouchPhase.Ended && gesture.phase != TouchPhase.Canceled) return;
		if (m_enabled == false) return; // выключение монкея

		if (gesture.type == CGesture.EType.point)
		{
			Vector3 fingerPos = m_Camera.ScreenToWorldPoint (gesture.endPoint);

			// Left
			if (fingerPos.x < transf.position.x - 0.025f && b_block_rotate == false)
			{
				// Скорость назад поставить только на один раз
				if (f_speed == 0)
				{
					f_speed = -1;
					Set_Move ();
				}
				f_speed = -1;
				// повернуть
				m_Monkey_Body.localScale = Vector3.one;
			}
			// Right
			else if (fingerPos.x > transf.position.x + 0.025f && b_block_rotate == false)
			{
				// Скорость вперед поставить только на один раз
				if (f_speed == 0)
				{
					f_speed = 1;
					Set_Move ();
				}
				f_speed = 1;
				// повернуть
				m_Monkey_Body.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				// стоять, зон нету. Но прошлый режим остается постоянным
				f_speed = 0; // стоять повернувшись к нам
			}

			// f_dir keeps the last nonzero direction. A reversal asks the basket's banana to break
			// free, and BreakBusket acts only during the first glide.
			if (f_dir != f_speed && f_speed != 0)
			{
				f_dir = f_speed;
				// сброс банана и корзины
				if (m_Busket.m_Banan != null)
				{
					m_Busket.m_Banan.BreakBusket ();
				}
			}
		}
		// End and cancel stop the monkey even outside the zone, but not while m_enabled is false,
		// because of the earlier return.
		if (gesture.phase == TouchPhase.Ended || gesture.phase == TouchPhase.Canceled)
		{
			f_speed = 0;
			Set_Move ();
		}
	}
		
	private void Set_Move()
	{
		// у выключенных обезьяна не анимируется
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			// f_speed is only ever set to −1, 0 or 1, so the exact comparisons cover every case.
			if (f_speed == 1 || f_speed == -1)
			{
				m_Animator.SetTrigger ("_run_B");
				SoundManager.insta.PlaySoundLoop (a_Move_Sound);
			}
			else
			{
				m_Animator.SetTrigger ("_idle_B");
				SoundManager.insta.StopSoundLoop ();
			}
		}
	}
		
	public void StopMove()
	{
		m_Animator.SetTrigger ("_idle_B");
	}

	private void LateUpdate()
	{
		// Example: with m_Move_Speed (2, 0, 0) and f_speed −1, the monkey moves 2 × Find.dt to the
		// left each frame.
		if (m_enabled) transf.position += m_Move_Speed * f_speed * Find.dt;
	}
		
	//***************************************
	// Блокировать обезьяну. при регистрации банана в корзине

	public void Block(bool _value)
	{
		// Blocking also disables OnGesture through m_enabled; both block and unblock zero the
		// speed and switch to idle.
		m_enabled = !_value;
		f_speed = 0;
		Set_Move ();
	}
		
	//***************************************

	public void Catching(bool _value)
	{
		// у выключенных обезьяна не анимируется
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			if (_value == true) m_Animator.SetTrigger ("_catch_On");
			else m_Animator.SetTrigger ("_catch_Off");
		}
	}

	public void CollectBananas()
	{
		// у выключенных обезьяна не анимируется
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			// Slam
			m_Animator.ResetTrigger ("_idle_B");
			m_Animator.StopPlayback();	
			m_Animator.SetTrigger ("_collect");
		}
	}

	public void StopAnimation()
	{
		// у выключенных обезьяна не анимируется
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			m_Animator.StopPlayback();	
			m_Animator.Rebind();	
		}
	}

	public void Frozen()
	{
		// у выключенных обезьяна не анимируется
		if (Obj.activeInHierarchy && Obj.activeSelf == true)
		{
			SoundManager.insta.PlaySoundLoop (ESound.s_Pers_Trebble);
			m_Animator.SetTrigger ("_sad");
		}
	}

	public void Think_Bubble()
	{
		// A monkey at x ≥ 0 keeps the bubble and house unmirrored; on the left side they are
		// mirrored.
		if (transf.position.x >= 0)
		{
			m_Bubble.localScale = Vector3.one;
			m_House.localScale = Vector3.one;
		}
		else
		{
			m_Bubble.localScale = new Vector3 (-1, 1, 1);
			m_House.localScale = new Vector3 (-1, 1, 1);
		}

		SoundManager.insta.PlaySound (ESound.s_Think_Cloud, this);
		m_Think_Bubble.StartScale ();
	}
}
