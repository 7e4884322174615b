using System.Collections;
using UnityEngine;

/// <summary>
/// Flies an object from a start point to a target with a decaying random sideways push, then hands
/// coins to a completion handler.
/// </summary>
public class MovePosToPoint : GameObj_Base
{
	public bool b_Busy = false;

	public SpriteRenderer m_SpriteRender; 

	/// <summary>
	/// Отключается когда объект долетел до точки к которой направлялся
	/// </summary>
	public float f_Move_force = 1f;

	public float f_random_force = 1f;

    /// <summary>
    /// Добавить случайный поворот, что бы объект искал путь к заданной точке виляя/задавая какой-либо рандом, а не сразу выполз из точки по ровной как линейка, так в жизни не бывает
    /// </summary>
    public bool b_RandomKick;

    public Vector2 v_random_angle_range = new Vector2 ( 90f, 180f );

    public Vector2 v_random_angle_range2 = new Vector2 ( 90f, 180f );

	public float f_random_dump = 0.9f;

	public bool b_AutoDisable;

	public UnityEngine.Vector3 m_Start_Pos;

	private Vector3 v_Move_Direction;

	private Vector3 v_Random_Direction;

	/// <summary>
	/// Троллинг объекта ко второму - триггер в PositionToPoint_Touch_Object
	/// </summary>
	public UnityEngine.Transform m_TargretPoint;

	public GameObj_Base m_TouchGameObj_at_end;

	/// <summary>
	/// Завершает анимацию сразу когда объект долетает
	/// </summary>
	public GameObj_Base m_GameObj_Complite;



	public TimeScale m_TimeScale;

	public GameObject m_PS_obj;

	/// <summary>
	/// сколько отдавать монет - начислять игроку
	/// </summary>
	private int i_Coins_Count;

    public override void Init_AtStart()
    {
        this.b_Busy = false;
    }//end of public override void Init_AtStart()

	/// <summary>
	/// Тротлим объект к назначенной точке
	/// </summary>
	public IEnumerator IPlay( bool _visible, Vector3 _startPos, Transform _target, int _Coins, float _delay, ESound _soundStart )
	{
        // Busy is set before the delay, so a pool sees the object as taken during the wait.
        this.b_Busy = true;

		yield return new WaitForSeconds( _delay );

		if( _soundStart != ESound.none )
		{
			SoundManager.insta.PlaySound( _soundStart, this );
		}

		this.i_Coins_Count = _Coins;

		this.m_Start_Pos = _startPos;

		this.m_TargretPoint = _target;

		this.transf.position = this.m_Start_Pos;

		if( this.b_RandomKick )
		{
			Vector2 _dir = ( _target.position - _startPos ).normalized;

			this.v_Move_Direction = _dir * this.f_Move_force;

			float _angle = 0;

			// Starts below y = 0.9 draw their kick angle from the first range, others from the
			// second.
			if ( _startPos.y < 0.9f )
			{
				_angle = Random.Range( this.v_random_angle_range.x, this.v_random_angle_range.y ) * Mathf.Deg2Rad;
			}
			else
			{
				_angle = Random.Range( this.v_random_angle_range2.x, this.v_random_angle_range2.y ) * Mathf.Deg2Rad;
			}

			float cosAngle = Mathf.Cos( _angle );
			float sinAngle = Mathf.Sin( _angle );

			// Rotates the direction by _angle in 2D; at 90° the vector (1,0) becomes (0,1).
			float newVx = _dir.x * cosAngle - _dir.y * sinAngle;
			float newVy = _dir.x * sinAngle + _dir.y * cosAngle;

			_dir.x = newVx;
			_dir.y = newVy;
			// Without b_RandomKick v_Random_Direction keeps its last value and only decays from
			// there.
			this.v_Random_Direction = ( new Vector3 ( _dir.x, _dir.y, 0f ) ) * this.f_random_force;
		}

		if( this.m_TimeScale != null )
		{
			this.m_TimeScale.StartScale();
		}

        this.m_SpriteRender.enabled = _visible;
        this.m_PS_obj.SetActive( _visible );
		this.Obj.SetActive( true );

		this.m_enabled = true;
	}//end of public IEnumerator IPlay( bool _visible, Vector3 _startPos, Transform _target, int _Coins, float _delay, ESound _soundStart )

	void LateUpdate() 
	{
		if( this.m_enabled )
		{
			// The target keeps the start z, so only x and y distance decide arrival.
			var _targetPos = new Vector3( m_TargretPoint.position.x, m_TargretPoint.position.y, this.m_Start_Pos.z );

			this.v_Move_Direction = ( _targetPos - this.transf.position ).normalized * this.f_Move_force;

			// Find.dt is used, so the flight stops while the game is suspended.
			this.transf.position += ( this.v_Random_Direction + this.v_Move_Direction ) * Find.dt;

			// The kick decays every frame rather than per second; at 0.9 it falls to about 35%
			// after 10 frames.
			this.v_Random_Direction *= this.f_random_dump;

			// If force times frame time exceeds twice 0.05, the object can step over the target
			// and circle it.
			if( ( _targetPos - this.transf.position ).magnitude < 0.05f )
			{
				this.m_enabled = false;

				if( this.m_TouchGameObj_at_end != null )
                {
                    this.m_TouchGameObj_at_end.Touched();
                }

				if( this.m_GameObj_Complite != null )
				{
					this.m_GameObj_Complite.Complite( this.i_Coins_Count );
				}

				// b_Busy is cleared only with auto-disable, so otherwise the object stays taken.
				if( this.b_AutoDisable )
				{
					this.b_Busy = false;
					this.Obj.SetActive( false );
				}
			}//end of if( ( _targetPos - this.transform.position ).magnitude < 0.05f )
		}//end of if( this.m_enabled )
	}//end of void LateUpdate() 
}//end of public class MovePosToPoint : GameObj_Base
