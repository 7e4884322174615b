using UnityEngine;

/// <summary>
/// Countdown timer that also lerps val from a to b as progress w grows.
/// </summary>
public class CLerpTimer : CTimer
{
    public float a;
    public float b;

    public float val;

    public CLerpTimer( float set_a, float set_b, float set_time, bool need_start ) : base( set_time, need_start )
    {
        this.a = set_a;
        this.b = set_b;
    }//end of public CLerpTimer( float set_a, float set_b, float set_time, bool need_start ) 

    public CLerpTimer( float set_a, float set_b, float set_time ) : base( set_time )
    {
        this.a = set_a;
        this.b = set_b;
    }//end of public CLerpTimer( float set_a, float set_b, float set_time ) 

    public override void Start( float set_time )
    {
        base.Start( set_time );
        this.val = a;
    }//end of public override void Start( float set_time )
    
    public override void Start()
    {
        base.Start();
        this.val = a;
    }//end of public override void Start()

    public override void Stop()
    {
        base.Stop();
    }//end of public override void Stop()

    public override bool Update( float dt )
    {
        if( active )
        {
            curTime -= dt;
            w = 1f - curTime / time;
            // Mathf.Lerp clamps w, so val stays between a and b even when w briefly leaves 0..1.
            val = Mathf.Lerp( a, b, w );

            if( curTime < 0 )
            {
                // Ending on exactly b removes the overshoot of the last frame.
                val = b;
                w = 1f;
                active = false;
                return true;
            }//end of if( curTime < 0 )
        }//end of if( active )
        
        return false;
    }//end of public override bool Update( float dt )

}//end of public class CLerpTimer : CTimer
