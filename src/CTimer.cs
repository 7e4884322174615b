using System;
using UnityEngine;

/// <summary>
/// Countdown timer: curTime runs from time down below zero, and w is progress from 0 to 1.
/// </summary>
[Serializable]
public class CTimer
{
    public bool active;
    public float time;
    protected float curTime;
    public float w;
    
    /// <summary>
    /// set_time - Время таймера. need_start = включить таймер сразу после создания
    /// </summary>
    public CTimer( float set_time, bool need_start )
    {
        if( need_start )
        {
            Start( set_time );
        }
        else
        {
            this.time = set_time;
            Stop();
        }//end of if( need_start )
    }//end of public CTimer( float set_time, bool need_start )
    
    /// <summary>
    /// set_time - Время таймера. Таймер сразу запускается
    /// </summary>
    public CTimer( float set_time )
    {
        Start( set_time );
    }//end of public CTimer( float set_time )

    public CTimer()
    {
        this.time = 0f;
        Stop();
    }//end of public CTimer

    public float GetCurTime
    {
        get
        {
            return curTime;
        }
    }//end of public float GetCurTime()

    public virtual void SetTime( float set_time )
    {
        this.time = set_time;
        this.curTime = set_time;
        this.w = 0f;
    }//end of public virtual void SetTime( float set_time )

    public virtual void StartContinue( float set_time, float _w )
    {
        this.time = set_time;
        // Resumes at progress _w; for time 2 and _w 0.25, curTime starts at 1.5.
        this.curTime = set_time * ( 1f - _w );
        this.w = _w;
        this.active = true;
    }//end of public virtual void StartContinue( float set_time, float _w )

    public virtual void Start( float set_time )
    {
        active = true;
        time = set_time;
        curTime = set_time;
        w = 0;
    }//end of public virtual void Start( float set_time )

    public virtual void Start()
    {
        // A negative time leaves the timer inactive instead of starting it.
        active = (time >= 0);
        if( active )
        {
            curTime = time;
            w = 0;
        }//end of if( active )
    }//end of public virtual void Start()
    
    public virtual void Stop()
    {
        active = false;
        // -1 marks a stopped timer, so GetCurTime reads negative when it is not running.
        curTime = -1;
    }//end of public virtual void Stop()

    public virtual bool Update( float dt )
    {
        if( active )
        {
            curTime -= dt;
            // A time of zero gives an infinite or NaN w for that frame, before the finish branch
            // sets w to 1.
            w = 1f - curTime / time;
            // The finish check is strict, so exactly zero remaining takes one more update to
            // report true.
            if( curTime < 0 )
            {
                w = 1f;
                active = false; 
                return true; 
            }//end of if( curTime < 0 )
        }//end of if( active )
        
        return false;
    }//end of public virtual bool Update( float dt)

}//end of public class CTimer
