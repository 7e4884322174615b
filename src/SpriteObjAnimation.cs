/*
 * Plays frame animations from m_animations by stepping a CTimer in LateUpdate and calling
 * IPlayAnimation each time it fires; IPlayAnimation advances one frame and restarts the timer, so
 * the timer drives the loop. Init must run before Init_AtStart, which either plays the animation
 * named by m_autostartAnim or shows only the first frame of the first animation. A callback set
 * with AddCBFunc is sent whenever the current animation reports its last frame, and
 * StopAnimationLastFrame makes playback halt there.
 */
using UnityEngine;

public class SpriteObjAnimation : GameObj_Base {

	public enum EState
	{
		stop,
		play,
		pause
	}
	
	public EAnim m_autostartAnim = EAnim.none;
	public bool m_autoPlay = false;
	public bool m_autodisable = false;
	public bool m_forward = true;
	private bool b_last_frame_stop;
	

	[SerializeField]
	public C_Animation[] m_animations;
	private int currentAnimation;
	[HideInInspector]
	public EState m_state;
	
	private CTimer t_Delay = new CTimer();
	
	private MonoBehaviour m_Receiver;
	private string m_Func;
	public void AddCBFunc(MonoBehaviour _receiver, string _func)
	{
		m_Receiver = _receiver;
		m_Func = _func;
	}
	public void RunCB()
	{
		// With RequireReceiver, Unity logs an error if no script on the receiver's object has that
		// method.
		if (m_Receiver != null) m_Receiver.SendMessage(m_Func, SendMessageOptions.RequireReceiver);
	}
	public void ClearCB()
	{
		m_Receiver = null;
	}

	public override void Init()
	{
		base.Init ();
		for (int i = 0; i < m_animations.Length; i++) 
		{
			m_animations[i].Init();
		}
		
		// The array must hold at least one animation; each steps at its own frame delay.
		t_Delay = new CTimer(m_animations[currentAnimation].m_frame_delay, false);
	}

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		
		b_last_frame_stop = false;
		
		m_state = EState.stop;
		if (m_autoPlay)
		{
			PlayAnimation();
		}
		else
		{
			m_animations[0].m_Frames[0].SetActive(true);
			if (m_animations[0].m_Frames.Length > 0)
			{
				for (int i = 1; i < m_animations[0].m_Frames.Length; i++)
				{
					m_animations[0].m_Frames[i].SetActive(false);
				}
			}
		}
	}

	public void Pause(bool value)
	{
		if (!value)
		{
			if (m_state == EState.pause)
				m_state = EState.play;
		}
		else if (value == true)
		{
			if (m_state == EState.play)
				m_state = EState.pause;
		}
	}

	public void StopAnimation()
	{
		StopAllCoroutines();
		m_state = EState.stop;
	}

	public void StopAnimationLastFrame()
	{
		b_last_frame_stop = true;
	}

	public void PlayAnimation()
	{
		// Does nothing when m_autostartAnim is none or matches no entry; otherwise the first match
		// plays.
		if (m_autostartAnim != EAnim.none)
			for (int i = 0; i < m_animations.Length; i++) 
		{
			if (m_animations[i].m_animName == m_autostartAnim)
			{
				b_last_frame_stop = false;
				
				m_state = EState.play;
				currentAnimation = i;
				Obj.SetActive(true);
				m_animations[currentAnimation].Play(m_forward);
				
				t_Delay.Start(m_animations[currentAnimation].m_frame_delay);
				break;
			}
		}
	}
	
	public void PlayAnimation(EAnim _anim)
	{
		m_autostartAnim = _anim;
		PlayAnimation();
	}

	private void IPlayAnimation()
	{
		if (m_state == EState.play)
		{
			if (m_animations[currentAnimation].NextFrame())
			{
				if (m_animations[currentAnimation].b_last_Frame) RunCB();
				
				// The timer is restarted unless a stop at the last frame was requested and this is
				// that frame.
				if ((!b_last_frame_stop) || (b_last_frame_stop && (!m_animations[currentAnimation].b_last_Frame)))
				{
					// An inactive object does not restart the timer, and OnDisable has already
					// stopped it.
					if (isActiveAndEnabled)
						t_Delay.Start(m_animations[currentAnimation].m_frame_delay);
				}
			}
			else if (m_autodisable) gameObject.SetActive(false);
		}
		// While paused, the timer keeps restarting without advancing a frame, so unpausing resumes
		// within one frame delay.
		if (m_state == EState.pause) t_Delay.Start(m_animations[currentAnimation].m_frame_delay);
	}

	void LateUpdate()
	{
		if (t_Delay.active) if (t_Delay.Update(Find.dt)) IPlayAnimation();
	}

	void OnDisable()
	{
		t_Delay.Stop();
	}

	public void SetColorForDefaultAnim(Color _color)
	{
		for (int i = 0; i < m_animations.Length; i++) 
		{
			// The colour goes to every animation matching the default one.
			if (m_animations[i].m_animName == m_autostartAnim)
			{
				m_animations[i].SetColor(_color);
			}
		}
	}

}
