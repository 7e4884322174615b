/*
 * Drives a fishing character whose rod swings until a touch, then grows in length until its hook
 * detector reports a fish or a miss. A catch pulls the fish to the hook, raises and lowers the
 * rod, and drops the fish at a random spot in a landing zone before telling the current manager a
 * job is done; a miss retracts the rod. Input stays off from the touch until either sequence ends,
 * and the rod swing then resumes. The hook follows the rod tip every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G21_Pinguin : TouchReceiver 
{
	public Animator m_Animator;
	public Transform m_Fishing_Rod;
	public SinRotate m_Fishing_Rod_rotator;
	/// <summary>
	/// Rod dimensions: x is the rest thickness (local y scale), y the raised length and z the rest
	/// length, both lengths applied to local x scale.
	/// </summary>
	public Vector3 v_Fishing_Rod_Scale = new Vector3(0.05f,10f,50f);	
	public float f_Fish_Rod_rolloff_angle = -66.7f;
	public float f_X_koef = 0.5f;	
	public float f_Catch_speed = 50f;	
	public float f_Back_speed = 50f;	
	/// <summary>
	/// Not assigned in this class, so it stays 0 and the landing depth depends only on the landing
	/// y.
	/// </summary>
	private float f_z;	
	public float f_FishRod_UpDown_time = 0.25f;	
	public float f_Fish_drop_time = 0.5f;	
	public Vector2 v_Fish_Rotate_Angle = new Vector2(270,400);

	public G21_FishHookDetector m_Fishing_Hook;
	bool b_catching = false;
	G21_Fish m_Fish;
	/// <summary>
	/// x and y are the minimum corner, but width and height are used as maximum coordinates rather
	/// than sizes, both in the drop and in the gizmo.
	/// </summary>
	public Rect Catched_Fish_Zone;
	public TimeScale m_Think_Bubble;
	public Transform m_Bubble;
	public AudioClip a_Rod_On,a_Rod_Off,a_Fish_On_ice;

	public override void Init_AtStart()
	{
		Obj.SetActive(true);
		// Touch input stays off until Initilization is called.
		m_enabled = false;
		b_catching = false;
		m_Fish = null;

		m_Think_Bubble.transf.localScale = Vector3.zero;
		m_Think_Bubble.Obj.SetActive(false);

		m_Fishing_Rod.localScale = new Vector3(v_Fishing_Rod_Scale.z, v_Fishing_Rod_Scale.x,1);
		m_Fishing_Rod_rotator.Stop();
		m_Animator.Rebind();
		m_Animator.SetTrigger("_idleFish");
	}
	public void InitFishingRod ()
	{
		m_Fishing_Rod_rotator.Play();
	}
	public override void Initilization()
	{
		base.Initilization();
		m_enabled = true;
	}
	void LateUpdate ()
	{
		float _angle = m_Fishing_Rod.transform.rotation.eulerAngles.z;
		Vector3 _dir = new Vector2(Mathf.Cos(_angle*Mathf.Deg2Rad),Mathf.Sin(_angle*Mathf.Deg2Rad));
		// The tip lies along the rod's z angle at f_X_koef of its x scale: with rest length 50 and
		// 0.5 the tip is 25 units from the rod's position, then moved 0.01 lower in z.
		Vector3 _tip = m_Fishing_Rod.transform.position + _dir * f_X_koef * m_Fishing_Rod.localScale.x;
		_tip.z -= 0.01f;
		m_Fishing_Hook.transf.position = _tip;
		m_Fishing_Hook.transf.rotation = m_Fishing_Rod.rotation * Quaternion.Euler(new Vector3(0,0,90));

		if(b_catching) 
		{
			// The rod grows by f_Catch_speed per second while the hook is out, and keeps growing
			// until the detector calls Catch or FailCatch.
			m_Fishing_Rod.localScale = new Vector3(m_Fishing_Rod.localScale.x + f_Catch_speed * Find.dt,m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
		}
	}
	public override void OnGesture(CGesture gesture)
	{
		if (!m_enabled) 
		{
			return;
		}
		if(gesture.phase == TouchPhase.Began) 
		{
			TryCatch();
		}
	}
	private void TryCatch () 
	{
		SoundManager.insta.PlaySound(a_Rod_On,this);

		// Stopping the rotator fixes the cast angle, and clearing m_enabled ignores further
		// touches until the cast resolves.
		FishingEnable(false);
		b_catching = true;
		m_Fishing_Hook.Spawn();
	}
	private void FishingEnable (bool value) 
	{
		m_enabled = value;
		if(!value) m_Fishing_Rod_rotator.Stop();
		else m_Fishing_Rod_rotator.Play();
	}
	public void Catch (G21_Fish _fish)
	{
		b_catching = false;
		m_Fish = _fish;
		// Clearing the fish's flag stops its own LateUpdate from moving or despawning it while it
		// is carried.
		m_Fish.m_enabled = false;
		StartCoroutine("ICatch");
	}
	private IEnumerator ICatch ()
	{
		m_Fish.transf.SetParent(m_Fishing_Hook.transf);
		Vector3 pos1 = m_Fish.transf.position;
		// The fish is pulled over 0.1 s to the hook position plus the hook's m_Offset.
		Vector3 pos2 = m_Fishing_Hook.transf.position + m_Fishing_Hook.m_Offset;
		for(float t = 0; t < 1; t+= Time.deltaTime/0.1f) 
		{
			m_Fish.transf.position = Vector3.Lerp(pos1,pos2,t);
			yield return null;
		}
		m_Fish.transf.position = pos2;
		
		SoundManager.insta.PlaySound(a_Rod_Off,this);

		m_Animator.SetTrigger("_catchUp");
		float _x1 = m_Fishing_Rod.localScale.x;
		float _x2 = v_Fishing_Rod_Scale.y;
		for(float t = 0; t < 1; t+= Time.deltaTime/f_FishRod_UpDown_time) 
		{
			m_Fishing_Rod.localScale = new Vector3(Mathf.Lerp(_x1,_x2,t),m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
			yield return null;
		}
		m_Fishing_Rod.localScale = new Vector3(_x2,m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
		// IFishGotoIce starts here, so the fish flies to its landing spot while the rod is lowered
		// back to rest length in parallel.
		StartCoroutine("IFishGotoIce");
		m_Animator.SetTrigger("_catchDown");

		_x1 = v_Fishing_Rod_Scale.y;
		_x2 = v_Fishing_Rod_Scale.z;
		for(float t = 0; t < 1; t+= Time.deltaTime/f_FishRod_UpDown_time) 
		{
			m_Fishing_Rod.localScale = new Vector3(Mathf.Lerp(_x1,_x2,t),m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
			yield return null;
		}
		m_Fishing_Rod.localScale = new Vector3(v_Fishing_Rod_Scale.z,v_Fishing_Rod_Scale.x,1);
	}
	private IEnumerator IFishGotoIce ()
	{
		float _x = Random.Range(Catched_Fish_Zone.x,Catched_Fish_Zone.width);
		float _y = Random.Range(Catched_Fish_Zone.y,Catched_Fish_Zone.height);
		// Fish landing higher get a larger z: a landing y of 2 gives z 0.2.
		float _z = f_z + _y * 0.1f;
		// Reparenting to its spawn transform detaches the fish from the hook before the drop.
		m_Fish.transf.SetParent(m_Fish.m_Spawn_tr);
		Vector3 pos1 = new Vector3(m_Fish.transf.position.x,m_Fish.transf.position.y,_z);
		Vector3 pos2 = new Vector3(_x,_y,_z);
		Quaternion rot1 = m_Fish.transf.rotation;
		float _angle = Random.Range(v_Fish_Rotate_Angle.x,v_Fish_Rotate_Angle.y);

		SoundManager.insta.PlaySound(a_Fish_On_ice,this);
		
		for(float t = 0; t < 1; t+= Time.deltaTime/f_Fish_drop_time) 
		{
			m_Fish.transf.position = Vector3.Lerp(pos1,pos2,t);
			m_Fish.transf.rotation = rot1 * Quaternion.Euler(new Vector3(0,0,_angle * t));
			yield return null;
		}
		m_Fish.transf.position = pos2;
		m_Fish.transf.rotation = rot1 * Quaternion.Euler(new Vector3(0,0,_angle));
		// Only after the fish lands does the manager count the job and touch input come back.
		Scene_Manager.insta.m_current_manager.JobComplite();
		FishingEnable(true);
	}
	public void FailCatch ()
	{
		b_catching = false;
		StartCoroutine("IFailCatch");
	}
	private IEnumerator IFailCatch ()
	{
		SoundManager.insta.PlaySound(a_Rod_Off,this);

		float _x1 = m_Fishing_Rod.localScale.x;
		float _x2 = v_Fishing_Rod_Scale.z;
		// Retract time scales with distance: from length 150 back to 50 at speed 50 takes 2 s.
		float _time = Mathf.Abs(_x2-_x1)/f_Back_speed;
		for(float t = 0; t < 1; t+= Time.deltaTime/_time) 
		{
			m_Fishing_Rod.localScale = new Vector3(Mathf.Lerp(_x1,_x2,t),m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
			yield return null;
		}
		m_Fishing_Rod.localScale = new Vector3(v_Fishing_Rod_Scale.z,v_Fishing_Rod_Scale.x,1);
		FishingEnable(true);
	}

	public void FishRodOff ()
	{
		StartCoroutine("IFishRodOff");
	}
	/// <summary>
	/// Raises the rod to the raised length and turns it to f_Fish_Rod_rolloff_angle over 0.15 s;
	/// input is not re-enabled, so the rod stays parked there.
	/// </summary>
	private IEnumerator IFishRodOff ()
	{
		m_Fishing_Rod_rotator.Stop();

		float _x1 = m_Fishing_Rod.localScale.x;
		float _x2 = v_Fishing_Rod_Scale.y;
		float _angle1 = m_Fishing_Rod.localRotation.eulerAngles.z;
		float _angle2 = f_Fish_Rod_rolloff_angle;

		for(float t = 0; t < 1; t+= Time.deltaTime/0.15f) 
		{
			m_Fishing_Rod.localScale = new Vector3(Mathf.Lerp(_x1,_x2,t),m_Fishing_Rod.localScale.y,m_Fishing_Rod.localScale.z);
			// LerpAngle takes the shorter way round, so a start of 350 degrees reaches -66.7 by
			// turning 56.7 degrees down rather than 416.7.
			m_Fishing_Rod.localRotation = Quaternion.Euler(new Vector3(0,0,Mathf.LerpAngle(_angle1,_angle2,t)));
			yield return null;
		}
		m_Fishing_Rod.localScale = new Vector3(v_Fishing_Rod_Scale.y,v_Fishing_Rod_Scale.x,1);
		m_Fishing_Rod.localRotation = Quaternion.Euler(new Vector3(0,0,f_Fish_Rod_rolloff_angle));
	}

	public void Freeze ()
	{
		SoundManager.insta.PlaySoundLoop(ESound.s_Pers_Trebble);
		m_Animator.SetTrigger("_freeze");
	}
	public void StopAnimation ()
	{
		m_Animator.StopPlayback();
		m_Animator.Rebind();
	}
	public void Thinking (bool _value)
	{
		SoundManager.insta.PlaySound(ESound.s_Think_Cloud, this);
		m_Think_Bubble.StartScale(_value);
	}

	/// <summary>
	/// Editor gizmo: a green sphere at the hook tip and a yellow outline of the fish landing zone,
	/// shifted 10 in z.
	/// </summary>
	void OnDrawGizmosSelected()
    {
    	Gizmos.color = Color.green;
		float _angle = m_Fishing_Rod.transform.rotation.eulerAngles.z;
		Vector3 _dir = new Vector2(Mathf.Cos(_angle*Mathf.Deg2Rad),Mathf.Sin(_angle*Mathf.Deg2Rad));
        Gizmos.DrawWireSphere(m_Fishing_Rod.transform.position + _dir * f_X_koef * m_Fishing_Rod.localScale.x, 0.025f);


		Gizmos.color = Color.red;
    	Vector3 _zPos = new Vector3(0,0,10);

		Gizmos.color = Color.yellow;
        Vector3 _p1 = new Vector3(Catched_Fish_Zone.x,Catched_Fish_Zone.y, transform.position.z) + _zPos;
        Vector3 _p2 = new Vector3(Catched_Fish_Zone.width,Catched_Fish_Zone.y, transform.position.z) + _zPos;
        Gizmos.DrawLine (_p1, _p2) ;
        Vector3 _p3 = new Vector3(Catched_Fish_Zone.width,Catched_Fish_Zone.height, transform.position.z) + _zPos;
        Gizmos.DrawLine (_p2, _p3) ;
        Vector3 _p4 = new Vector3(Catched_Fish_Zone.x,Catched_Fish_Zone.height, transform.position.z) + _zPos;
        Gizmos.DrawLine (_p3, _p4) ;
        Gizmos.DrawLine (_p4, _p1) ;
    }
}
