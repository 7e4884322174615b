/*
 * Moves a monkey that runs in along a MovePointToPoint path and later runs home. i_state records
 * the leg: 0 for the entry from points[0] to points[1], and 1 after GoHome for points[1] to
 * points[2]. Complite reads it to either idle happily or finish the game and hide.
 */
using UnityEngine;


//movement is replace cloud
public class G13_Monkey : GameObj_Base {
	public Animator m_Animator;
	public MovePointToPoint m_Mover;
	public Transform[] m_points;
	int i_state = 0;
	public TimeScale m_Think_Bubble;
	public Transform m_Bubble;
	public AudioClip a_Move_Sound;

	public override void Init_AtStart ()
	{
		// The start point sits 0.25 left of the left anchor's x.
		m_points [0].position = new Vector3 (Scene_Manager.insta.m_AnchorLeft.position.x - 0.25f, m_points [0].position.y, m_points [0].position.z);
		m_Mover.m_Point1 = m_points[0];
		m_Mover.m_Point2 = m_points[1];
		transf.position = m_Mover.m_Point1.position;
		// The thought bubble starts hidden at zero scale.
		m_Think_Bubble.transf.localScale = Vector3.zero;
		i_state = 0;
		m_Think_Bubble.Obj.SetActive (false);
	}

	public override void Spawn ()
	{
		Obj.SetActive (true);
		SoundManager.insta.PlaySoundLoop (a_Move_Sound);
		m_Mover.Play (true, false);
		// Rebind and the trigger resets clear state left from an earlier run before the run
		// trigger is set.
		m_Animator.Rebind ();
		m_Animator.ResetTrigger ("_happy2");
		m_Animator.ResetTrigger ("_run_B");
		m_Animator.ResetTrigger ("_idle_Happy");
		m_Animator.SetTrigger ("_run_B");
	}

	public override void Complite ()
	{
		// The move sound loop stops on either leg.
		SoundManager.insta.StopSoundLoop ();
		if (i_state == 0) {
			m_Animator.SetTrigger ("_idle_Happy");
		} else if (i_state == 1) {
			Scene_Manager.insta.m_current_manager.FinishGame ();
			m_Animator.StopPlayback();
			Obj.SetActive (false);
		}
	}

	public override void Touched ()
	{
		m_Animator.SetTrigger ("_happy2");
	}

	public void Thinking(bool _value){
		SoundManager.insta.PlaySound (ESound.s_Think_Cloud, this);
		m_Think_Bubble.StartScale (_value);
	}

	//change pos
	public void GoHome(){
		SoundManager.insta.PlaySoundLoop (a_Move_Sound);
		i_state = 1;
		m_Mover.m_Point1 = m_points[1];
		m_Mover.m_Point2 = m_points[2];
		m_Mover.Play(true, false);
		m_Animator.SetTrigger ("_run_B");
	}
}
