using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a single local move along curve-scaled m_Offset, then snaps back to the position captured
/// at Init.
/// </summary>
public class LocalMoveOneTime : GameObj_Base
{
    public float f_move_time = 0.5f;

    public AnimationCurve m_move_curve;

    public bool b_X_axis;

    public bool b_Y_axis = true;

    private Vector3 v_start_point;
    
    public LocalMoveOneTime()
    {

    }//end of constructor LocalMoveOneTime

    public override void Init()
    {
        base.Init();

        v_start_point = this.transf.localPosition;
    }//end of public override void Init()

    #region Object Methods.

    public void Play()
    {
        // Calling Play again while it runs starts a second coroutine that writes the same
        // position.
        StartCoroutine( "IMove" );
    }//end of public void Play()

    #endregion


    private IEnumerator IMove() 
    {

        float t = 0f;
        while( t < 1f )
        { 
            float value = this.m_move_curve.Evaluate( t );
            this.transf.localPosition = v_start_point + new Vector3( b_X_axis ? value * this.m_Offset.x : 0f,
                                                                b_Y_axis ? value * this.m_Offset.y : 0f, 
                                                                0f );

            yield return null;

            t += Time.deltaTime / f_move_time;
        }//end of while( t < 1f )

        // The end position is the start, so the curve is expected to shape an out-and-back motion.
        this.transf.localPosition = v_start_point;

    }//end of IEnumerator IMove()

}//end of public class LocalMoveOneTime
