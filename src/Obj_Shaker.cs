using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes an object toward a randomly signed m_Offset and back, repeating i_TargetShakeCounter
/// times.
/// </summary>
public class Obj_Shaker : GameObj_Base
{
    public bool b_Local;
    
    public float f_ShakeTime = 0.25f;

    public int i_TargetShakeCounter = 1;

    /// <summary>
    /// точка отсчета
    /// </summary>
    private Vector3 m_Resp_pos;
    
    private float time_shake;

    private int i_current_counter;

    private bool b_work;


    public Obj_Shaker()
    {

    }//end of constructor Obj_Shaker

    public override void Init()
    {
        base.Init();

        // Each shake has two half legs, so one full shake lasts f_ShakeTime; 0.25 gives 0.125 per
        // leg.
        this.time_shake = f_ShakeTime / 2;
    }//end of public override void Init()

    public void Play()
    {
        // The rest position is captured only when idle, so a repeat Play during a shake does not
        // save a shifted position.
        if( !this.b_work )
        {
            if( this.b_Local )
            {
                this.m_Resp_pos = transf.localPosition;
            }
            else
            {
                this.m_Resp_pos = transf.position;
            }

            this.b_work = true;
        }//end of if( !this.b_work )
        
        // Resetting the counter on a repeat Play prolongs the shake; the running shake is stopped
        // so that only one moves the object.
        this.i_current_counter = 0;

        if( Obj.activeInHierarchy )
        {
            StopAllCoroutines();
            if( this.b_Local )
            {
                StartCoroutine( "IShakeLocal" );
            }
            else
            {
                StartCoroutine( "IShake" );
            }
        }//end of if( Obj.activeInHierarchy )
    }//end of public void Play()

    public void Stop()
    {
        StopAllCoroutines();
    }//end of public void Stop()
    
    private IEnumerator IShake()
    {
        // Each axis gets +offset or -offset, never anything in between.
        Vector3 _targetPos = new Vector3( this.m_Offset.x * Mathf.Sign( Random.value - 0.5f ),
                                          this.m_Offset.y * Mathf.Sign( Random.value - 0.5f ), 
                                           0f ) + m_Resp_pos;

        float t = 0f;
        while( t < 1f )
        { 
            this.transf.position = Vector3.Lerp( m_Resp_pos, _targetPos, t );

            yield return null;

            t += Time.deltaTime / this.time_shake;
        }//end of while( t < 1f )

        this.transf.position = _targetPos;

        t = 0f;
        while( t < 1f )
        { 
            this.transf.position = Vector3.Lerp( _targetPos, m_Resp_pos, t );

            yield return null;

            t += Time.deltaTime / this.time_shake;
        }//end of while( t < 1f )

        this.transf.position = m_Resp_pos;

        this.i_current_counter++;
        // Stops early if the object goes inactive, because StartCoroutine cannot run then.
        if( this.i_current_counter < this.i_TargetShakeCounter && Obj.activeInHierarchy )
        {
            StartCoroutine( "IShake" );
        }
        else
        {
            this.b_work = false;
        }//end of if( this.i_current_counter < this.i_TargetShakeCounter && Obj.activeInHierarchy )
    }//end of private IEnumerator IShake()

    private IEnumerator IShakeLocal()
    {
        Vector3 _targetPos = new Vector3( this.m_Offset.x * Mathf.Sign( Random.value - 0.5f ),
                                          this.m_Offset.y * Mathf.Sign( Random.value - 0.5f ), 
                                           0f ) + m_Resp_pos;

        float t = 0f;
        while( t < 1f )
        { 
            this.transf.localPosition = Vector3.Lerp( m_Resp_pos, _targetPos, t );

            yield return null;

            t += Time.deltaTime / this.time_shake;
        }//end of while( t < 1f )

        this.transf.localPosition = _targetPos;

        t = 0f;
        while( t < 1f )
        { 
            this.transf.localPosition = Vector3.Lerp( _targetPos, m_Resp_pos, t );

            yield return null;

            t += Time.deltaTime / this.time_shake;
        }//end of while( t < 1f )

        this.transf.localPosition = m_Resp_pos;

        this.i_current_counter++;
        if( this.i_current_counter < this.i_TargetShakeCounter && Obj.activeInHierarchy )
        {
            StartCoroutine( "IShakeLocal" );
        }
        else
        {
            this.b_work = false;
        }//end of if( this.i_current_counter < this.i_TargetShakeCounter && Obj.activeInHierarchy )
    }//end of private IEnumerator IShakeLocal()

    /// <summary>
    /// When disabled mid-shake b_work stays true, so the next Play keeps the old rest position.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }//end of void OnDisable()

}//end of public class Obj_Shaker
