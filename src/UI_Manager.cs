/*
 * Holds the menu buttons and shows or hides them as a group. Init stores this instance in insta
 * every time, but stores it in mc_this only while mc_this is still null. Init_AtStart resets each
 * button, hides Exit, Score, Site and NoAds, and leaves the rest active. UI_GetOn and UI_GetAway
 * call GetOn or GetAway on the main buttons. UI_BackToMenu toggles only the back-to-menu button.
 */
using UnityEngine;

public class UI_Manager : GameObj_Base
{
    public static UI_Manager insta;

    public UI_Button_Move but_Exit;

    public UI_Button_Move but_Score;

    public UI_Button_Move but_Site;

    public UI_Button_Move but_Play;

    public UnityEngine.UI.Button but_NoAds;

    public UI_Button_Move but_Next;

    public UI_Button_Move but_BackToMenu;

    public UI_Button_Move m_ProgressBar;

    public static UI_Manager mc_this;
    
    public UI_Manager()
    {

    }//end of constructor UI_Manager

    public override void Init()
    {
        base.Init();

        // insta is overwritten on each Init, so the last instance initialised wins, while mc_this
        // keeps the first.
        insta = this;

        this.gameObject.SetActive( true );


        InitThis();
    }//end of public override void Init()

    private void InitThis()
    {
        if( mc_this == null )
        {
            mc_this = this;
        }
    }//end of private void InitThis()

    public override void Init_AtStart()
    {
        this.but_Exit.Init_AtStart();
        this.but_Exit.gameObject.SetActive( false );

        this.but_Score.Init_AtStart();
        this.but_Score.gameObject.SetActive( false );

        this.but_Site.Init_AtStart();
        this.but_Site.gameObject.SetActive( false );

        // Play is reset but stays active, unlike Exit, Score and Site.
        this.but_Play.Init_AtStart();
        this.but_NoAds.gameObject.SetActive( false );

        this.but_Next.Init_AtStart();

        this.but_BackToMenu.Init_AtStart();

        this.m_ProgressBar.Init_AtStart();
    }//end of public override void Init_AtStart()

    public void UI_GetOn()
    {
        but_Exit.GetOn();
        but_Site.GetOn();
        but_Score.GetOn();
        // With ads on, this logs and reruns InitThis, which only assigns mc_this if it is still
        // null.
        if( YSupport.m_isAds )
        {
            Debug.LogError( "UI_GetOn" );
            InitThis();
        }
        // NoAds is hidden in both UI_GetOn and UI_GetAway, so neither shows it.
        this.but_NoAds.gameObject.SetActive( false );
        but_Play.GetOn();
    }//end of public void UI_GetOn()

    public void UI_GetAway()
    {
        SoundManager.insta.PlaySound( ESound.s_SideButton_Off, this );
        but_Exit.GetAway();
        but_Site.GetAway();
        but_Score.GetAway();
        Debug.LogError( "UI_GetAway" );
        this.but_NoAds.gameObject.SetActive( false );
        but_Play.GetAway();
        // UI_GetAway also removes back-to-menu, which UI_GetOn leaves to UI_BackToMenu.
        but_BackToMenu.GetAway();
    }//end of public void UI_GetAway()

    public void UI_BackToMenu( bool value )
    {
        if( value )
        {
            but_BackToMenu.GetOn();
        }
        else
        {
            but_BackToMenu.GetAway();
        }
    }//end of public void UI_BackToMenu( bool value )

}//end of public class UI_Manager : GameObj_Base
