using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Panel that drops in through a MovePointToPoint, enables its buttons once it lands, and reports
/// to Game_Manager when movement ends.
/// </summary>
public class FallDown_Panel_game : GameObj_Base
{
    public ESound a_On_Sound = ESound.Panel_On_Screen;

    public ESound a_Off_Sound = ESound.Panel_Off_Screen;

    public MovePointToPoint m_Mover;

    public bool b_PS_at_end;

    public ParticleSystem m_PS;

    public ButtonBase[] m_childsButtons;

    public GameObject m_Blocker;

	public Game_Manager m_Game_Manager;

    public FallDown_Panel_game()
    {

    }//end of constructor FallDown_Panel_game

    public override void Init()
    {
        base.Init();

        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( false );
        }
    }//end of public override void Init()

    public override void Init_AtStart()
    {
        // Panels start parked at Point1, the off-screen start of the move.
        this.transf.position = this.m_Mover.m_Point1.position;

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            // Buttons stay inert until the panel lands, so clicks during the move are ignored.
            this.m_childsButtons[ i ].b_activated = false;
        }

        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( false );
        }

        this.Obj.SetActive( false );
    }//end of public override void Init_AtStart()

    public void EnablePanel( Game_Manager _manager )
    {
        this.m_Game_Manager = _manager;
        this.EnablePanel();
    }//end of public void EnablePanel( Game_Manager _manager )

    public void EnablePanel()
    {
        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( true );
        }

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = false;
        }
        
        this.Obj.SetActive( true );

        // activeSelf is checked after SetActive, so the sound is skipped only when the panel's own
        // object is not this GameObject.
        if( this.gameObject.activeSelf )
        {
            SoundManager.insta.PlaySound( a_On_Sound, this );
        }//end of if( this.gameObject.activeSelf )

        // Auto-disable is turned off on the way in, so the panel stays visible after it arrives.
        this.m_Mover.b_AutoDisable = false;

		// m_enabled is set before Play so that Complite reports the right state when the move
		// ends.
		this.m_enabled = true;
		m_Mover.Play( true, false );

        Scene_Manager.insta.BlockControlCollider( false );

        // Coroutines cannot start on an inactive object, so an inactive hierarchy never enables
        // the buttons.
        if( Obj.activeInHierarchy )
		{
			StartCoroutine( "IDelayedScale" );
		}
    }//end of public void EnablePanel()

    private IEnumerator IDelayedScale()
    {
        // 0.05 s past the move time lets the move finish before the buttons go live.
        yield return new WaitForSeconds( m_Mover.f_move_time + 0.05f ); 

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = true;
        }

        if( this.b_PS_at_end && this.m_PS != null )
        {
            this.m_PS.Play();
        }//end of if( this.b_PS_at_end )
        
    }//end of private IEnumerator IDelayedScale()

    public void DisablePanel( CButton_Prm _m_params )
    {
        // A parameter of 0 leaves the game not playing; any other value resumes it.
        this.m_Game_Manager.m_Playing = ( _m_params._int == 0 ) ? false : true;

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = false;
        }

        this.m_Mover.b_AutoDisable = true;

        SoundManager.insta.PlaySound( a_Off_Sound, this );

		this.m_enabled = false;
		// PlayY first snaps to Point1, then moves from Point2 back to Point1 with the Y curve.
		m_Mover.PlayY( false, true );

        if( this.m_Blocker != null )
        {
            StartCoroutine( "IDelayedBlocker" );
        }
    }//end of public void DisablePanel( CButton_Prm _m_params )

    private IEnumerator IDelayedBlocker()
    {
        // The blocker goes away 0.1 s before the panel finishes leaving; a move time under 0.1 s
        // gives a negative wait.
        yield return new WaitForSeconds( this.m_Mover.f_move_time - 0.1f ); 

        this.m_Blocker.SetActive( false );
    }//end of private IEnumerator IDelayedBlocker() 

    /// <summary>
    /// Called by the mover at the end of each move; m_enabled tells the manager whether the panel
    /// came in or went out.
    /// </summary>
    public override void Complite()
    {
        if( this.m_Game_Manager != null )
        {
            this.m_Game_Manager.CheckBlock( m_enabled );
        }//end of if( this.m_Game_Manager != null )
    }//end of public override void Complite()

}//end of public class FallDown_Panel_game : GameObj_Base
