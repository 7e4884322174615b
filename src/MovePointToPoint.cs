using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// двигает объект от 1й любой точки ко 2й любой точке. Может вызывать событие на окончании пути/ Там же есть интерфейс GameObj_Base - для запуска функции в смежном скрипте. Может запускать звук
/// </summary>
public class MovePointToPoint : GameObj_Base
{
    public float f_move_time = 1f;

    public Transform m_Point1;

    public Transform m_Point2;

    public bool b_nearestZ;

    private float f_nearestZ;
    
    public bool b_use_X_curve;

    public AnimationCurve m_CurveX;

    public float f_curveX_koef = 0.1f;

    public bool b_use_Y_curve;

    public AnimationCurve m_CurveY;

    public float f_curveY_koef = 0.1f;

    public GameObj_Base m_script_at_end;

    [HideInInspector]
    public float t;

    /// <summary>
    /// скрывать ли объект автомтически после завершения перемещения. false - не не влючать false
    /// </summary>
    public bool b_AutoDisable;

    public ESound a_EndSound;

    /// <summary>
    ///двигает объект от 1й любой точки ко 2й любой точке. Может вызывать событие на окончании пути/ Там же есть интерфейс GameObj_Base - для запуска функции в смежном скрипте. Может запускать звук
    /// </summary>
    public MovePointToPoint()
    {

    }//end of constructor MovePointToPoint

    /// <summary>
    /// These overloads replace the stored points, and the first also the time, before moving.
    /// </summary>
    public void Play( Transform _point1, Transform _point2, bool _from1, float _time, bool _useX )   
    {
        this.m_Point1 = _point1;
        this.m_Point2 = _point2;
        this.f_move_time = _time;
        this.Play( _from1, _useX );
    }//end of public void Play( Transform _point1, Transform _point2, bool _from1, float _time, bool _useX )

    public void Play( Transform _point1, Transform _point2, bool _from1, bool _useX )   
    {
        this.m_Point1 = _point1;
        this.m_Point2 = _point2;
        this.Play( _from1, _useX );
    }//end of public void Play( Transform _point1, Transform _point2, bool _from1, bool _useX )

    public void Play( bool from1to2, bool _useX )
    {
        this.b_use_X_curve = _useX;
        // Position snaps to Point1 even for a reverse move, which then jumps to Point2 on the
        // first frame.
        this.transf.position = m_Point1.position;

        if( Obj.activeInHierarchy )
        {
            // Starting by name lets StopCoroutine-by-name and StopAllCoroutines reach it; it never
            // starts on an inactive object. A move still running is stopped first.
            StopCoroutine( "I_Move" );
            StartCoroutine( "I_Move", from1to2 );
        }
    }//end of public void Play( bool from1to2, bool _useX )

    public void PlayY( bool from1to2, bool _useY )
    {
        // b_use_X_curve keeps its earlier value, so both curves can apply together.
        this.b_use_Y_curve = _useY;
        this.transf.position = m_Point1.position;

        if( Obj.activeInHierarchy )
        {
            StopCoroutine( "I_Move" );
            StartCoroutine( "I_Move", from1to2 );
        }
    }//end of public void PlayY( bool from1to2, bool _useY )

    private IEnumerator I_Move( bool from1to2 ) 
    {

        Vector3 pos1 = from1to2 ? m_Point1.position : m_Point2.position;
        Vector3 pos2 = from1to2 ? m_Point2.position : m_Point1.position;

        if( this.b_nearestZ )
        {
            // Both ends use the smaller z, keeping depth constant for the whole move.
            this.f_nearestZ = (this.m_Point1.position.z < this.m_Point2.position.z) ? this.m_Point1.position.z : this.m_Point2.position.z;

            pos1.z = this.f_nearestZ;
            pos2.z = this.f_nearestZ;
        }//end of if( this.b_nearestZ )

        t = 0f;
        while( t < 1f )
        {
            transf.position = Vector3.Lerp( pos1, pos2, t );

            if( b_use_X_curve )
            {
                // Curve offsets add on top of the straight lerp; a curve that ends at 0 lands
                // cleanly at pos2.
                transf.position += new Vector3( m_CurveX.Evaluate( t ) * f_curveX_koef, 0f, 0f );
            }//end of if( b_use_X_curve )

            if( b_use_Y_curve )
            {
                transf.position += new Vector3( 0f, m_CurveY.Evaluate( t ) * f_curveY_koef, 0f );
            }//end of if( b_use_Y_curve )

            yield return null;

            // A zero f_move_time makes t infinite, so the loop ends after a single frame.
            t += Time.deltaTime / f_move_time;
        }

        transf.position = pos2;

        // A value of 0 in ESound means no end sound.
        if( this.a_EndSound != ESound.none )
        {
            SoundManager.insta.PlaySound( this.a_EndSound, this );
        }//end of if( this.a_EndSound != ESound.none )

        if( m_script_at_end != null )
        {
            m_script_at_end.Complite();
        }

        if( b_AutoDisable )
        {
            this.Obj.SetActive( false );
        }
    }//end of IEnumerator I_Move()

    /// <summary>
    /// Disabling the object cancels any move in progress, so its end callback and sound are
    /// skipped.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }//end of void OnDisable()

    public void Stop()
    {
        StopAllCoroutines();
    }

}//end of public class MovePointToPoint
