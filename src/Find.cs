using UnityEngine;

/// <summary>
/// Global frame timing: dts is real time, while dt and dtf are scaled by a pause multiplier that
/// ramps in and out.
/// </summary>
public class Find : MonoBehaviour
{
    
    public static float dts;
    
    public static float dt;

    public static float dtf;

    // is game suspended by some reason (dialogues, for example)
    public static bool isGameSuspended = false;

    [HideInInspector]
    public static Vector3 hiddenPoint = new Vector3( 8888, 8888, 0 );

    public static float timeMultiplierPause = 1.0f;
    
    private float m_LastRealTime;

    private CTimer tSuspendGame;

    #region Unity Event Functions.

    public void Awake()
    {
        this.tSuspendGame = new CTimer();
    }//end of public void Awake()

    public void Init()
    {
        this.tSuspendGame = new CTimer();
        m_LastRealTime = Time.realtimeSinceStartup;
    }//end of public void Init()

    // UPDATE EVERY RENDER
    private void Update()
    {
        // Real time is used so the pause ramp still advances when Time.timeScale is 0.
        dts = Time.realtimeSinceStartup - m_LastRealTime;
        this.m_LastRealTime = Time.realtimeSinceStartup;

        // ПАУЗА
        if( isGameSuspended )
        {
            if( this.tSuspendGame.active )
            {
                if( this.tSuspendGame.Update( dts ) )
                {
                    // Suspension ramps the multiplier from 1 down to 0 over the timer; halfway
                    // through it is 0.5.
                    timeMultiplierPause = 0;
                }
                else
                {
                    timeMultiplierPause = 1f - tSuspendGame.w;
                }
            }//end of if( this.tSuspendGame.active )
        }
        // РЕЖИМ ИГРЫ - НЕ ПАУЗА
        else
        {
            if( this.tSuspendGame.active )
            {
                if( this.tSuspendGame.Update( dts ) )
                {
                    timeMultiplierPause = 1f;
                }
                else
                {
                    // Resuming ramps the multiplier back up from 0 to 1.
                    timeMultiplierPause = tSuspendGame.w;
                }
                
            }//end of if( this.tSuspendGame.active )
        }//end of else if( isGameSuspended )
        
        dt = Time.deltaTime * timeMultiplierPause;
    }//end of private void Update()

    /// <summary>
    /// FixedUpdate reads Time.deltaTime, which Unity returns as the fixed step there.
    /// </summary>
    private void FixedUpdate()
    {
        dtf = Time.deltaTime * timeMultiplierPause;
    }//end of private void FixedUpdate()

    #endregion

    /// <summary>
    /// A zero override_time divides by zero in the timer, so the multiplier jumps within one frame.
    /// </summary>
    public void SuspendGame( float override_time )
    {
        isGameSuspended = true;

        if( this.tSuspendGame != null )
        {
            this.tSuspendGame.Start( override_time );
        }
        
    }//end of public void SuspendGame()

    public void ResumeGame( float override_time )
    {
        isGameSuspended = false;

        if( this.tSuspendGame != null )
        {
            this.tSuspendGame.Start( override_time );
        }
    }//end of public void ResumeGame()
}//end of public class Find : MonoBehaviour
