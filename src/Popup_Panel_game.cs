/*
 * Shows and hides a popup panel by driving its TimeScale component, starting from a scale of zero.
 * EnablePanel turns on the blocker, makes the child buttons inactive, activates the object, plays
 * the on-sound and starts the scale. A coroutine then waits the TimeScale duration plus a small
 * margin before it makes the buttons active again and optionally plays particles. DisablePanel
 * makes the buttons inactive, sets auto-disable and starts the scale with false.
 * DisablePanelWithBlocker also hides the blocker shortly before that duration ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Popup_Panel_game : GameObj_Base
{
    public ESound a_On_Sound = ESound.Panel_On_Screen;

    public ESound a_Off_Sound = ESound.Panel_Off_Screen;

    public TimeScale m_TimeScale;

    public bool b_PS_at_end;

    public ParticleSystem m_PS;

    public ButtonBase[] m_childsButtons;

    public GameObject m_Blocker;

    public Transform m_Point;

    public Game_Manager m_Manager;

    public Popup_Panel_game()
    {

    }//end of constructor Popup_Panel_game

    public override void Init()
    {
        base.Init();

        // m_AutoDisable stays false whenever the panel is shown and is set true only in
        // DisablePanel.
        this.m_TimeScale.m_AutoDisable = false;

        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( false );
        }
    }//end of public override void Init()

    public override void Init_AtStart()
    {
        // Zero scale is the hidden starting state that EnablePanel scales up from.
        this.transf.localScale = Vector3.zero;

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = false;
        }

        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( false );
        }
    }//end of public override void Init_AtStart()

    public void EnablePanel()
    {
        if( this.m_Blocker != null )
        {
            this.m_Blocker.SetActive( true );
        }

        // The buttons stay inactive while the panel scales in, so they cannot be pressed
        // mid-animation.
        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = false;
        }
        
        this.Obj.SetActive( true );

        if( this.gameObject.activeSelf )
        {
            SoundManager.insta.PlaySound( a_On_Sound, this );
        }//end of if( this.gameObject.activeSelf )

        this.m_TimeScale.m_AutoDisable = false;
        this.m_TimeScale.StartScale();
        
        StartCoroutine( IDelayedScale() );
    }//end of public void EnablePanel()

    private IEnumerator IDelayedScale()
    {
        // The wait is the TimeScale's m_TimeScale plus 0.05 s. For example, 0.3 gives 0.35 s
        // before the buttons turn on.
        yield return new WaitForSeconds( m_TimeScale.m_TimeScale + 0.05f ); 

        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = true;
        }

        if( this.b_PS_at_end && this.m_PS != null )
        {
            this.m_PS.Play();
        }//end of if( this.b_PS_at_end )
        
    }//end of private IEnumerator IDelayedScale()

    public void DisablePanel()
    {
        for( int i = 0; i < this.m_childsButtons.Length; i++ )
        {
            this.m_childsButtons[ i ].b_activated = false;
        }
        // This flag is set before StartScale(false) so it is already in place when that call runs.
        this.m_TimeScale.m_AutoDisable = true;

        SoundManager.insta.PlaySound( a_Off_Sound, this );


        this.m_TimeScale.StartScale( false );
    }//end of public void DisablePanel()

    public void DisablePanelWithBlocker()
    {
        this.DisablePanel();

        if( this.m_Blocker != null )
        {
            StartCoroutine( IDelayedBlocker() );
        }
    }//end of public void DisablePanelWithBlocker()

    private IEnumerator IDelayedBlocker()
    {
        // The blocker goes off 0.1 s before the m_TimeScale value. For example, 0.3 gives a 0.2 s
        // wait, and values of 0.1 or less give no positive wait.
        yield return new WaitForSeconds( this.m_TimeScale.m_TimeScale - 0.1f ); 

        this.m_Blocker.SetActive( false );
    }//end of private IEnumerator IDelayedBlocker() 

}//end of public class Popup_Panel_game : GameObj_Base
