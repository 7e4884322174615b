/*
 * Moves a draggable item between an off-screen m_Spawn_Point and m_Resp_Point, and returns it to
 * m_Resp_Point when it is let go. Init places both points on the screen-edge anchor on the item's
 * side. Each move is a coroutine that lerps t from 0 to 1 over a time equal to distance multiplied
 * by a speed factor, then snaps to the end and reports to Scene_Manager's current manager through
 * On_Resp, On_Screen or Off_Screen. While a move runs, the collider and b_mayTaken are off, so
 * TouchItemControl cannot pick the item up. Subclasses fill in the empty hooks and use Verify to
 * test a drop point against a target marker.
 */
using UnityEngine;
using System.Collections;






public class G_Following_Item : GameObj_Base {
    public Vector3 m_ItemOffset;
	public CFingerPrms[] m_Help_Fingers;
	public G_Helper[] m_Help_Obj;

	public float f_preDelayMoveOn = 0.75f;
	public ESound a_MoveOn;
	public ESound a_MoveOff;
	public ESound a_Take;
	public ESound a_ToResp = ESound.s_Item_To_Resp;
	public AudioClip a_Work_Sound;
    public AudioClip a_Work_Sound_2;

	protected Vector3 m_Spawn_Point;

	[SerializeField]
	public bool b_enableAtStart;
	protected bool b_followed;
	public bool b_Follow_to_resp = true;
	public float f_follow_ToResp_speed = 0.35f;
	public float f_Activated_speed = 1f;
	
	protected Vector3 m_Resp_Point;
	protected Vector3 m_First_Resp_Point;

	public bool b_Follow_rotation;
	protected Quaternion q_StartRotation;
	
	Collider2D m_col;
	public bool b_mayTaken;
	public bool b_OnGesture;

	[HideInInspector]
	public bool b_OnScreen;

	public LayerMask m_RayMask;

	protected RaycastHit2D hitInfo;	
	protected scr_Target_Marker m_target;

	public ETarget e_NeedTarget;
    public ETarget e_NeedTarget_2;

    public int i_Need_Jobs_Counter;

    [HideInInspector]
    public Vector3 m_Item_ScaleDefault = Vector3.one;
    public Vector3 m_Item_ScaleOffset = Vector3.zero;

    public override void Init()
    {
        base.Init();
        m_col = GetComponent<Collider2D>();
        m_parent = transf.parent;
        q_StartRotation = transf.rotation;

        m_Item_ScaleDefault = transf.localScale;

        float _screen_x = 0f;
        // An item whose local x is above zero uses the right anchor; zero or negative uses the
        // left.
        if (transf.localPosition.x > 0) { _screen_x = Scene_Manager.insta.m_AnchorRight.position.x; }
        else { _screen_x = Scene_Manager.insta.m_AnchorLeft.position.x; }

        // The x of m_Offset sets the spawn x and its y sets the m_Resp_Point x, both measured from
        // the chosen anchor; y and z stay where the item was placed.
        m_Spawn_Point = new Vector3(_screen_x + m_Offset.x, transf.position.y, transf.position.z);
        m_Resp_Point = new Vector3(_screen_x + m_Offset.y, transf.position.y, transf.position.z);

        //Выравнивание скорости при в соотношении размеров экрана 16 на 9
        float _screenAspect = (float)Screen.width / (float)Screen.height;
        float corF = xCorrection.f_DesignAspect / _screenAspect;
        // The factor is seconds per world unit, so dividing by corF stretches it on wider screens.
        // For example, a design aspect of 1.5 on a 2.0 screen gives corF 0.75, and a factor of 1
        // becomes about 1.33.
        f_Activated_speed /= corF;
    }

	
	public override void Init_AtStart()
	{
		base.Init_AtStart();
		Helps_Off();
		// Reparenting here undoes the parenting done by TouchItemControl while the item is
		// dragged.
		transf.SetParent(m_parent);
		m_enabled = false;
		b_mayTaken = false;
		b_followed = false;
		b_OnScreen = false;
		EnableCollider(false);
	}
	
	public virtual void Activate(){
		EnableCollider(true);
		b_mayTaken = true;
	}
	
	public virtual void DeActivate(){
		EnableCollider(false);
		b_mayTaken = false;
	}

	public void EnableCollider(bool value){
		if(m_col != null)
			m_col.enabled = value;
	}

	public virtual void DefaultParent(){
		transf.SetParent(m_parent);
	}

	public virtual void ItemCarriedOn(){}

	public void NewRespPoint(Vector3 _tpos){
		m_Resp_Point = _tpos;
	}

	public Vector3 GetFirstRespPoint(){
		return m_First_Resp_Point;
	}

	public virtual void Taken(){

		b_mayTaken = false;
		if(ESound.none != a_Take)SoundManager.insta.PlaySound (a_Take, this);

		// Only helpers whose m_enabled is set are spawned, and the others stay hidden.
		if(m_Help_Obj.Length > 0){
			for(int i=0;i<m_Help_Obj.Length;i++){ 
				if(m_Help_Obj[i].m_enabled)
					m_Help_Obj[i].Spawn();
			}
		}
    }

	public virtual void Helps_Off(){
		if(m_Help_Obj.Length > 0){
			for(int i=0;i<m_Help_Obj.Length;i++){
				m_Help_Obj[i].Obj.SetActive(false);
			}
		}
	}

	public virtual void ItemControllerTouched(){}

	public virtual void ItemFree(){
		// Unity cannot start a coroutine on an inactive object, so the return is skipped when the
		// item is inactive.
		if (b_Follow_to_resp && Obj.activeSelf && Obj.activeInHierarchy)
			StartCoroutine(I_FollowToRespPoint());
	}
	
	public IEnumerator I_FollowToRespPoint()
	{
		if(a_ToResp != ESound.none)SoundManager.insta.PlaySound (a_ToResp, this);
		
        b_followed = true;
		EnableCollider(false);

		Vector3 pos1 = transf.position;
		// The current z is kept during the glide so that draw order does not change mid-move.
		Vector3 pos2 = new Vector3(m_Resp_Point.x, m_Resp_Point.y, pos1.z);
		Quaternion rot1 = transf.rotation;
		Quaternion rot2 = q_StartRotation;

		// The time is distance multiplied by f_follow_ToResp_speed: 4 units at 0.35 takes 1.4
		// seconds. At zero distance, t jumps past 1 after one frame.
		float _time = (pos1 - pos2).magnitude * f_follow_ToResp_speed;
		
		float t = 0;
		while(t < 1)
		{
			transf.position = Vector3.Lerp(pos1, pos2, t);
			if(b_Follow_rotation)
				transf.rotation = Quaternion.Lerp(rot1, rot2, t);
			yield return null;
			t += Time.deltaTime / _time;
		}
		
		// The final snap takes z from m_Resp_Point, not from the item's current position.
		transf.position = m_Resp_Point;
		if(b_Follow_rotation)
			transf.rotation = rot2;

        // The collider is turned on before On_Resp so the manager can act on a pickable item, and
        // b_followed is cleared last.
        EnableCollider(true);
        On_Resp();
        b_followed = false;
    }

	public virtual void On_Resp()
    {
        Scene_Manager.insta.m_current_manager.ItemOnResp();
	}

	public virtual void Item_Move_On_Screen()
	{
		// The item jumps to the spawn point before it is shown, so it never appears for a frame at
		// its old position.
		transf.position = m_Spawn_Point;
        Obj.SetActive(true);
        StartCoroutine(I_Item_Move_On_Screen());
        
		if(ESound.none != a_MoveOn)
            StartCoroutine(I_delayed_Move());
	}

	IEnumerator I_delayed_Move()
    {
        // The move-on sound starts f_preDelayMoveOn seconds after the slide begins, and only when
        // a_MoveOn is set.
        yield return new WaitForSeconds(f_preDelayMoveOn);
        SoundManager.insta.PlaySound(a_MoveOn, this);
    }

	public virtual void Item_Move_Off_Screen()
	{
		StartCoroutine(I_Item_Move_Off_Screen());
		if(ESound.none != a_MoveOff)SoundManager.insta.PlaySound (a_MoveOff, this);
	}
	
	IEnumerator I_Item_Move_On_Screen()
	{
		EnableCollider(false);
		b_mayTaken = false;

		Vector3 pos1 = m_Spawn_Point;
		Vector3 pos2 = m_Resp_Point;
		
		// The slide time scales with the distance to m_Resp_Point through the aspect-corrected
		// f_Activated_speed.
		float _time = (pos1 - pos2).magnitude * f_Activated_speed;

		float t = 0;
		while(t < 1)
		{
			transf.position = Vector3.Lerp(pos1, pos2, t);
			yield return null;
			t += Time.deltaTime / _time;
		}
		transf.position = pos2;

		EnableCollider(true);
		b_mayTaken = true;

		On_Screen();
	}

	public virtual void On_Screen()
    {
		b_OnScreen = true;
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}

	IEnumerator I_Item_Move_Off_Screen()
	{
		EnableCollider(false);
		b_mayTaken = false;
		
		Vector3 pos1 = transf.position;
		// The slide keeps the current z, but the snap at the end uses the z of m_Spawn_Point.
		Vector3 pos2 = new Vector3(m_Spawn_Point.x, m_Spawn_Point.y, pos1.z);
		
		float _time = (pos1 - pos2).magnitude * f_Activated_speed;
		
		float t = 0;
		while(t < 1)
		{
			transf.position = Vector3.Lerp(pos1, pos2, t);
			yield return null;
			t += Time.deltaTime / _time;
		}
		transf.position = m_Spawn_Point;
		
		Off_Screen();
		// Off_Screen notifies the manager before deactivation, because the object must still be
		// active for the callback to run.
		Obj.SetActive(false);
	}

	public virtual void Off_Screen(){
		b_OnScreen = false;
        Scene_Manager.insta.m_current_manager.Event2_Off_Screen();
	}

    public virtual bool Verify(Vector3 _ver_Point)
    {
        bool _return = false;
        // A zero direction makes the cast a test of which collider overlaps the point. The result
        // is true only for a "Target"-tagged collider whose marker matches e_NeedTarget.
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, m_RayMask);
        if (hitInfo)
        {
            if (hitInfo.collider.CompareTag("Target"))
            {
                // m_target keeps the last marker found, even when its kind does not match.
                m_target = hitInfo.collider.transform.GetComponent<scr_Target_Marker>();
                if (m_target != null && m_target.e_Target == e_NeedTarget) { _return = true; }
            }
        }
        return _return;
    }

    /// <summary>
    /// This overload works the same way, but with a mask and target kind supplied by the caller.
    /// </summary>
    public virtual bool Verify(Vector3 _ver_Point, LayerMask _mask, ETarget _target)
    {
        bool _return = false;
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, _mask);
        if (hitInfo)
        {
            if (hitInfo.collider.CompareTag("Target"))
            {
                m_target = hitInfo.collider.transform.GetComponent<scr_Target_Marker>();
                if (m_target != null && m_target.e_Target == _target) { _return = true; }
            }
        }
        return _return;
    }

    public IEnumerator I_Item_Move_To_Target_Position(Vector3 _pos2, float _timeMove, Quaternion _rotation)
    {
        EnableCollider(false);
        b_mayTaken = false;

        Vector3 pos1 = transf.position;
        Vector3 pos2 = new Vector3(_pos2.x, _pos2.y, pos1.z);
        Quaternion rot1 = transf.rotation;
        Quaternion rot2 = _rotation;

        // A _timeMove of 0 falls back to f_follow_ToResp_speed. Either value is seconds per unit,
        // not a total duration.
        float _time = (pos1 - pos2).magnitude * (_timeMove == 0f ? f_follow_ToResp_speed : _timeMove);

        float t = 0;
        while (t < 1)
        {
            transf.position = Vector3.Lerp(pos1, pos2, t);
            // Rotation is always lerped here, whatever b_Follow_rotation says.
            transf.rotation = Quaternion.Lerp(rot1, rot2, t);
            yield return null;
            t += Time.deltaTime / _time;
        }

        transf.position = pos2;
        transf.rotation = rot2;

        // The collider and b_mayTaken stay off after arrival, and any re-enabling is left to the
        // override.
        On_Target_Position();
    }

    public virtual void On_Target_Position()
    {

    }

    /// <summary>
    /// TouchItemControl forwards every gesture to this hook once the item is its m_follow_Item.
    /// </summary>
    public virtual void OnGesture(CGesture gesture)
    {

    }

    public virtual void Work(float value)
    {

    }

    public virtual void WorkSetup(bool value)
    {

    }

    public virtual void WorkCancel()
    {

    }

    public virtual void WorkComplite()
    {

    }

}
