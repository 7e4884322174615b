using UnityEngine;

/// <summary>
/// Oscillates local position along a sine of _Ampl around a stored start point.
/// </summary>
public class Local_move : GameObj_Base
{
    public bool b_Autostart;

    public bool b_OnlyStartPosition = true;

    public Vector3 _Ampl = Vector3.zero;

    public float _Speed = 1f;
    private Vector3 _start_pos;

    private bool m_activated;

    private float _angle;

    public Local_move()
    {

    }//end of constructor Local_move

    public override void Init()
    {
        // Init stops here outside play mode, so _start_pos is not captured in the editor.
        if( !Application.isPlaying )
        {
            return;
        }

        base.Init();

        _start_pos = transf.localPosition;
    }//end of public override void Init()

    public override void Init_AtStart()
    {
        if( b_OnlyStartPosition )
        {
            transf.localPosition = this._start_pos;
        }

        if( b_Autostart )
        {
            // m_Offset.x serves as a starting phase in radians, so several movers can swing out of
            // step.
            _angle = m_Offset.x;
            
            this.Spawn( this.transform.localPosition );
        }//end of if( b_Autostart )
    }//end of public override void Init_AtStart()

    public override void Spawn( Vector2 _pos  )
    {
        this.m_activated = true;

        // With b_OnlyStartPosition the original start position is kept and the spawn position is
        // ignored.
        if( !b_OnlyStartPosition )
        {
            this._start_pos = _pos;
        }
    }//end of public override void Spawn( Vector2 _pos  )  
    
    public override void Spawn()
    {
        _start_pos = transf.localPosition;
        this.m_activated = true;
    }//end of public override void Spawn()  

    public void Stop()
    {
        this.m_activated = false;
    }//end of public void Stop()  

    void LateUpdate()
    {
        if( !m_activated )
        {
            return;
        }

        // Time.deltaTime is unscaled by Find's pause multiplier, so this keeps moving during a
        // suspend.
        _angle += Time.deltaTime * _Speed;

        float _sinus = Mathf.Sin( _angle );
        transf.localPosition = new Vector3( _start_pos.x + _sinus * _Ampl.x, _start_pos.y + _sinus * _Ampl.y, transf.localPosition.z );
    }

    public void RandomAnglePosition( float _ang )
    {
        // Random phase in [0, _ang); the position is applied at once so there is no jump on the
        // next frame.
        this._angle = Random.value * _ang;

        float _sinus = Mathf.Sin( _angle );

        transf.localPosition = new Vector3( _start_pos.x + _sinus * _Ampl.x, _start_pos.y + _sinus * _Ampl.y, transf.localPosition.z );
    }//end of public void RandomAnglePosition()
}//end of public class Local_move
