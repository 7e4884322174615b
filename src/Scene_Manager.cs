/*
 * Switches the game between its screens (main menu, section chooser and the numbered game
 * screens), each a root GameObject paired with a Game_Manager, behind a full-screen fade. Start
 * hides every screen, initializes the collected objects and then calls SwitchMiddle directly with
 * the choose-section screen as target. SwitchScene records the old and new screens, blocks input
 * through the fader's collider, fades out sound effects and registers SwitchMiddle as the fader
 * callback. SwitchMiddle swaps the screens, starts the new manager and registers NewEnableControl,
 * which restores input once the fade back to transparent ends. In edit mode, ticking
 * b_CollectObjects fills the serialized arrays that InitAllSceneManagers walks at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Scene_Manager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, which also runs in edit mode because of ExecuteInEditMode.
	/// </summary>
	public static Scene_Manager insta;
    /// <summary>
    /// The four hidden arrays are filled by f_CollectAllObjects in the editor and serialized with
    /// the scene, so they must be re-collected after objects are added or removed.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public xCorrection[] _corr;
    [HideInInspector]
    [SerializeField]
    public GameObj_Base[] _GOs;
    [HideInInspector]
    [SerializeField]
    public Game_Manager[] _scenes;
    [HideInInspector]
    [SerializeField]
    public SpriteObjAnimation[] _sprite_anims;

    public Camera m_Camera;
    public SoundManager m_sound_manager;
	public UI_Manager m_UI_manager;
	public Fingers_Manager m_Fingers_manager;
	public Transform m_AnchorLeft, m_AnchorRight, m_AnchorCenterUp;
	/// <summary>
	/// Duration used by StartFade(alpha) when either screen reference is null, which happens on the
	/// first fade after Start.
	/// </summary>
	public float fadeStartEnd = 1f;
	/// <summary>
	/// Duration used by StartFade(alpha) when switching between two screens.
	/// </summary>
	public float fadeMiddle = 0.75f;
	public FadeScript m_fader;
	public InputClass m_InputClass;
	public InputRaycast m_InputRaycast;
	public Find m_Find;
	public TouchItemControl m_itemController;
	/// <summary>
	/// DisableManager is called on this manager when the old screen is hidden in SwitchMiddle.
	/// </summary>
	[HideInInspector]
	public Game_Manager m_current_manager;

    public Game_LevelEndSalut m_FinalSalut;
    public GameObject m_Stars_PS_Fullscreen;
    public GameObject m_Stars_PS_Local;
    public GameObject[] m_Stars_PS_Item_Place;

    public GameObject m_NoAds_Button;
	
	public G13_Panel_RightSide m_SidePanel;
	public float time_AutoActivate_Back_Button = 2f;

	public GameObject m_MainMenu;
	public Game_Manager m_MainMenu_manager;
	public GameObject m_Choose_Section;
	public Game_Manager m_ChooseSelect_manager;
	public GameObject m_Game_1_1;
	public Game_Manager m_Game_1_1_manager;
	public GameObject m_Game_1_2;
	public Game_Manager m_Game_1_2_manager;
	public GameObject m_Game_1_3;
	public Game_Manager m_Game_1_3_manager;
	public GameObject m_Game_2_1;
	public Game_Manager m_Game_2_1_manager;
	public GameObject m_Game_2_2;
	public Game_Manager m_Game_2_2_manager;
	public GameObject m_Game_2_3;
	public Game_Manager m_Game_2_3_manager;
	public GameObject m_Game_3_1;
	public Game_Manager m_Game_3_1_manager;
	public GameObject m_Game_3_2;
	public Game_Manager m_Game_3_2_manager;
	public GameObject m_Game_3_3;
	public Game_Manager m_Game_3_3_manager;
	public GameObject m_Game_4_1;
	public Game_Manager m_Game_4_1_manager;
	public GameObject m_Game_4_2;
	public Game_Manager m_Game_4_2_manager;
	public GameObject m_Game_4_3;
	public Game_Manager m_Game_4_3_manager;
    public GameObject m_Game_5_1;
    public Game_Manager m_Game_5_1_manager;
    public GameObject m_Game_5_2_0;
    public Game_Manager m_Game_5_2_0_manager;
    public GameObject m_Game_5_2_1;
    public Game_Manager m_Game_5_2_1_manager;
    public GameObject m_Game_5_2_2;
    public Game_Manager m_Game_5_2_2_manager;
    public GameObject m_Game_5_3;
    public Game_Manager m_Game_5_3_manager;
    public GameObject m_Game_6_1;
    public Game_Manager m_Game_6_1_manager;
    public GameObject m_Game_6_2;
    public Game_Manager m_Game_6_2_manager;
    public GameObject m_Game_6_3;
    public Game_Manager m_Game_6_3_manager;
    public GameObject m_Game_6_4;
    public Game_Manager m_Game_6_4_manager;
    /// <summary>
    /// The screen being left; null only until the first SwitchScene call.
    /// </summary>
    [HideInInspector]
	public GameObject m_old_Scene;
    /// <summary>
    /// The screen being shown; SwitchMiddle, CheckBackButton, NewEnableControl and SetNewTrack all
    /// read it.
    /// </summary>
    [HideInInspector]
	public GameObject m_new_Scene;
	public ButtonBase m_Back_Button;
	public ButtonBase m_Next_Button;
    /// <summary>
    /// Editor toggle read by Update outside play mode.
    /// </summary>
    public bool b_CollectObjects = false;

    //AUDIO
    private EMusic lastTrack = EMusic.none;

    /// <summary>
    /// False until the first MiddleScene call, so the interstitial is skipped on the first screen
    /// shown and shown on every later switch.
    /// </summary>
    private bool m_reclama = false;

    void Awake () 
	{
		insta = this;
	}

	// Use this for initialization
	void Start () 
	{
        m_reclama = false;

        // Under ExecuteInEditMode, Start also runs in the editor; all setup below is play-mode
        // only.
        if (!Application.isPlaying)
			return;


		m_itemController.gameObject.SetActive(false);
        m_FinalSalut.gameObject.SetActive(false);
        m_Stars_PS_Fullscreen.SetActive(false);
        m_Stars_PS_Local.SetActive(false);
        m_fader.gameObject.SetActive(true);
        m_fader.Init(1f);
		m_MainMenu.SetActive(false);
		m_Choose_Section.SetActive(false);
		m_Game_1_1.SetActive(false);
		m_Game_1_2.SetActive(false);
		m_Game_1_3.SetActive(false);
		m_Game_2_1.SetActive(false);
		m_Game_2_2.SetActive(false);
		m_Game_2_3.SetActive(false);
		m_Game_3_1.SetActive(false);
		m_Game_3_2.SetActive(false);
		m_Game_3_3.SetActive(false);
		m_Game_4_1.SetActive(false);
		m_Game_4_2.SetActive(false);
		m_Game_4_3.SetActive(false);
        m_Game_5_1.SetActive(false);
        m_Game_5_2_0.SetActive(false);
        m_Game_5_2_1.SetActive(false);
        m_Game_5_2_2.SetActive(false);
        m_Game_5_3.SetActive(false);
        m_Game_6_1.SetActive(false);
        m_Game_6_2.SetActive(false);
        m_Game_6_3.SetActive(false);
        m_Game_6_4.SetActive(false);

        // Runs while every screen is inactive and before SwitchMiddle, so the first Init_AtStart
        // sees initialized objects and the sound manager already holds the music volume that the
        // first track fades up to.
        InitAllSceneManagers ();
		m_new_Scene = m_Choose_Section;
        // AUDIO
        lastTrack = EMusic.none;
        //
        SwitchMiddle ();
        
        // Firebase and purchase setup run only when YManager.Create returns true.
        if (YManager.Create()) 
		{
			YFirebase.Init ();
            YPurchase.getInstance.Create();
        }
    }

	/// <summary>
	/// Order matters: the sound manager's Initwake sets SoundManager.insta and records the music
	/// volume, and the pooled star effects are hidden before any ItemPlaced call looks for an
	/// inactive one. Only _GOs entries are null-checked.
	/// </summary>
	void InitAllSceneManagers () //get all objects of managers in special list. These lists must not be destroy
	{
		m_Find.Init ();
		m_InputClass.Init ();
		for(int i = 0; i < _corr.Length; i++)
		{
		 	_corr[i].Init ();
		}
		for(int i = 0; i < _GOs.Length; i++)
		{
			if(_GOs[i] != null)
		 		_GOs[i].Init ();
		}
		for(int i = 0; i < _scenes.Length; i++)
		{
		 	_scenes[i].Init ();
		}
		for(int i = 0; i < _sprite_anims.Length; i++)
		{
		 	_sprite_anims[i].Init ();
		}

		m_sound_manager.Initwake ();

		for(int i = 0; i < m_Stars_PS_Item_Place.Length; i++)
		{
			m_Stars_PS_Item_Place[i].SetActive(false);
		}

		m_UI_manager.Init_AtStart ();
		m_Fingers_manager.Init_AtStart ();
	}

    /// <summary>
    /// The ads button is hidden only when YSupport.m_isAds is false and the main menu is the
    /// current manager.
    /// </summary>
    public void Check_Purchased()
    {
        if (!YSupport.m_isAds && m_current_manager == m_MainMenu_manager)
        {
            GameObject.FindGameObjectWithTag("butAds").GetComponent<Button>().gameObject.SetActive(false);
        }
    }

    public void StartFade (float alpha, float _time)
	{
		m_fader.StartFade (alpha, _time);
	}

	/// <summary>
	/// Example: at Start m_old_Scene is null, so fading to 0 takes fadeStartEnd (1 s by default);
	/// during a later switch both are set and each half takes fadeMiddle (0.75 s).
	/// </summary>
	public void StartFade (float alpha)//from 0 -> 1 or from 1 -> 0
	{
		if(m_old_Scene == null || m_new_Scene == null)
		{
			m_fader.StartFade (alpha, fadeStartEnd);
		}
		else
		{
			m_fader.StartFade (alpha, fadeMiddle);
		}
	}

	/// <summary>
	/// Covers the screen first (fade to 1); the actual swap happens in SwitchMiddle when the fader
	/// calls it back.
	/// </summary>
	public void SwitchScene(GameObject _old, GameObject _new)
	{
		BlockControlCollider (true);
		m_sound_manager.SoundFading (true);
		m_old_Scene = _old;
		m_new_Scene = _new;
		m_fader.AddCBFunc (this, "SwitchMiddle");
		StartFade (1f);

        //KOSTIL
		bool b_same_section = false;

        // Music is kept when old and new belong to the same numbered section or are the same
        // object. Example: m_Game_1_1 to m_Game_1_3 keeps playing, and SetNewTrack then finds
        // game1 equal to lastTrack and starts nothing; m_Game_1_3 to m_Choose_Section fades the
        // music out and SetNewTrack starts the choose track.
        if ((_new == m_Game_1_1 || _new == m_Game_1_2 || _new == m_Game_1_3) && (_old == m_Game_1_1 || _old == m_Game_1_2 || _old == m_Game_1_3) ||
			(_old == _new) ||
			((_new == m_Game_2_1 || _new == m_Game_2_2 || _new == m_Game_2_3) && (_old == m_Game_2_1 || _old == m_Game_2_2 || _old == m_Game_2_3)) ||
            ((_new == m_Game_3_1 || _new == m_Game_3_2 || _new == m_Game_3_3) && (_old == m_Game_3_1 || _old == m_Game_3_2 || _old == m_Game_3_3)) ||
            ((_new == m_Game_4_1 || _new == m_Game_4_2 || _new == m_Game_4_3) && (_old == m_Game_4_1 || _old == m_Game_4_2 || _old == m_Game_4_3)) ||
            ((_new == m_Game_5_1 || _new == m_Game_5_2_0 || _new == m_Game_5_2_1 || _new == m_Game_5_2_2 || _new == m_Game_5_3) && (_old == m_Game_5_1 || _old == m_Game_5_2_0 || _old == m_Game_5_2_1 || _old == m_Game_5_2_2 || _old == m_Game_5_3)) ||
            ((_new == m_Game_6_1 || _new == m_Game_6_2 || _new == m_Game_6_3 || _new == m_Game_6_4) && (_old == m_Game_6_1 || _old == m_Game_6_2 || _old == m_Game_6_3 || _old == m_Game_6_4)))
        {
			b_same_section = true;
		}
		if (b_same_section == false)
		{
			StartCoroutine (m_sound_manager.IAudioFade (false));
		}
    }

	void SwitchMiddle () //Middle - switch screens state; Scene_1 to Scene_2
	{
        // The camera and fullscreen stars are reset to the origin so each screen starts from the
        // same view.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        m_Stars_PS_Fullscreen.transform.position = new Vector3(0f, 0f, m_Stars_PS_Fullscreen.transform.position.z);
        // The UI is reparented under this object before the old root is deactivated, so its active
        // state no longer follows that root.
        m_UI_manager.transf.SetParent (transform);
		m_SidePanel.Obj.SetActive (false);
		// Runs before the old screen is hidden; the visibility is decided from m_new_Scene only.
		CheckBackButton (m_old_Scene, m_new_Scene);
		if(m_old_Scene != null)
		{
			m_current_manager.DisableManager ();
			m_old_Scene.SetActive (false);
		}
		m_FinalSalut.Off_Objects ();
		MiddleScene ();

		// Stops any unfinished effect fade from SwitchScene and restores effect volumes to 1. With
		// the default durations the 0.25 s sound fade finishes before the 0.75 s screen fade
		// reaches this point.
		m_sound_manager.SoundFading (false);
		m_sound_manager.SetDefaulVolume ();
		if (m_new_Scene != null)
		{
			// The root is activated before Init_AtStart so the manager initializes with its
			// hierarchy active. A screen not matched below is shown without Init_AtStart.
			m_new_Scene.SetActive (true);
			if(m_new_Scene == m_MainMenu)
			{
				m_MainMenu_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Choose_Section)
			{
				m_ChooseSelect_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_1_1)
			{
				m_Game_1_1_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_1_2)
			{
				m_Game_1_2_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_1_3)
			{
				m_Game_1_3_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_2_1)
			{
				m_Game_2_1_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_2_2)
			{
				m_Game_2_2_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_2_3)
			{
				m_Game_2_3_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_3_1)
			{
				m_Game_3_1_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_3_2)
			{
				m_Game_3_2_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_3_3)
			{
				m_Game_3_3_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_4_1)
			{
				m_Game_4_1_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_4_2)
			{
				m_Game_4_2_manager.Init_AtStart ();
			}
			else if(m_new_Scene == m_Game_4_3)
			{
				m_Game_4_3_manager.Init_AtStart ();
			}
            else if (m_new_Scene == m_Game_5_1) //5.1
            {
                m_Game_5_1_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_5_2_0) //5.2.0
            {
                m_Game_5_2_0_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_5_2_1) //5.2.1
            {
                m_Game_5_2_1_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_5_2_2) //5.2.2
            {
                m_Game_5_2_2_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_5_3) //5.3
            {
                m_Game_5_3_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_6_1) //6.1
            {
                m_Game_6_1_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_6_2) //6.2
            {
                m_Game_6_2_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_6_3) //6.3
            {
                m_Game_6_3_manager.Init_AtStart();
            }
            else if (m_new_Scene == m_Game_6_4) //6.4
            {
                m_Game_6_4_manager.Init_AtStart();
            }
        }
		// Input stays blocked until the fade back to transparent completes.
		m_fader.AddCBFunc (this, "NewEnableControl");
		StartFade (0f);
		SetNewTrack (m_new_Scene);
    }

	void MiddleScene()
	{
        if (m_reclama)
        {
            YSupport.InterstitialShow();
        }
        // Every call after the first shows an interstitial.
        m_reclama = true;

		m_itemController.m_follow_Item = null;

        m_itemController.gameObject.SetActive(false);
		Scene_Manager.insta.m_itemController.b_Block = false;
        m_Fingers_manager.HideFingers();

        //Resources.UnloadUnusedAssets is now used for unloading assets that are not needed but still reside in memory during gameplay
        Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Uses the Game_Manager on the new root itself rather than the per-screen fields, so each
	/// screen root must carry one.
	/// </summary>
	void NewEnableControl()
	{
		BlockControlCollider (false);
		m_new_Scene.GetComponent <Game_Manager> ().ActivateControl ();
	}

	/// <summary>
	/// Passing true enables the fader's collider and false disables it; nothing happens when the
	/// fader has no collider.
	/// </summary>
	public void BlockControlCollider (bool value)
	{
		if (m_fader.m_collider != null)
		{
			m_fader.m_collider.enabled = value;
		}
	}

	public void BackGameButton (MonoBehaviour _script)
	{
		m_Back_Button.m_receiver = _script;
		m_Back_Button.Obj.SetActive (true);
	}
	/// <summary>
	/// Both parameters are unused; the back button is hidden only when the new screen is the main
	/// menu.
	/// </summary>
	void CheckBackButton (GameObject _old, GameObject _new)
	{
		if(m_new_Scene.GetInstanceID () != m_MainMenu.GetInstanceID ())
		{
			m_Back_Button.gameObject.SetActive (true);
		}
		else
		{
			m_Back_Button.gameObject.SetActive (false);
		}
	}

    public void FinalSalut ()
	{
		m_FinalSalut.gameObject.SetActive (true);
		m_FinalSalut.Initilization ();
        m_FinalSalut.SpawnEffect (0.25f, 15, 5);
    }

	/// <summary>
	/// Finds the first inactive pooled effect and reparents it. The overload below then picks the
	/// same one, since nothing was activated in between.
	/// </summary>
	public void ItemPlaced (Vector3 _pos, Transform _parent, ESound _magic)
	{
		for(int i = 0; i < m_Stars_PS_Item_Place.Length; i++)
		{
			if(m_Stars_PS_Item_Place[i].activeSelf == false)
			{
				m_Stars_PS_Item_Place[i].transform.SetParent (_parent);
				break;
			}
		}
		ItemPlaced (_pos, _magic);
	}

	/// <summary>
	/// Takes the first inactive effect from the pool and places it 1 unit closer to the camera on
	/// z. If every effect is active none is shown, but the sound still plays.
	/// </summary>
	public void ItemPlaced (Vector3 _pos, ESound _magic)
	{
		for(int i = 0; i < m_Stars_PS_Item_Place.Length; i++)
		{
			if(m_Stars_PS_Item_Place[i].activeSelf == false)
			{
                m_Stars_PS_Item_Place[i].transform.position = _pos + new Vector3(0, 0, -1);
                m_Stars_PS_Item_Place[i].SetActive (true);
				break;
			}
		}

        m_sound_manager.PlaySound (_magic, this);
    }

	/// <summary>
	/// Starts from lastTrack, so a screen not listed leaves the music choice unchanged and
	/// StartTrack is not called.
	/// </summary>
	void SetNewTrack (GameObject _new)
	{
        EMusic new_track = lastTrack;

        if (_new == m_MainMenu)
        {
            new_track = EMusic.mainMenu;
        }
        else if (_new == m_Choose_Section)
        {
            new_track = EMusic.choose;
        }
        else if (_new == m_Game_1_1 || _new == m_Game_1_2 || _new == m_Game_1_3)
        {
            new_track = EMusic.game1;
        }
        else if (_new == m_Game_2_1 || _new == m_Game_2_2 || _new == m_Game_2_3)
        {
            new_track = EMusic.game2;
        }
        else if (_new == m_Game_3_1 || _new == m_Game_3_2 || _new == m_Game_3_3)
        {
            new_track = EMusic.game3;
        }
        else if (_new == m_Game_4_1 || _new == m_Game_4_2 || _new == m_Game_4_3)
        {
            new_track = EMusic.game4;
        }
        else if (_new == m_Game_5_1 || _new == m_Game_5_2_0 || _new == m_Game_5_2_1 || _new == m_Game_5_2_2 || _new == m_Game_5_3)
        {
            new_track = EMusic.game5;
        }
        else if (_new == m_Game_6_1 || _new == m_Game_6_2 || _new == m_Game_6_3 || _new == m_Game_6_4)
        {
            new_track = EMusic.game6;
        }

        // Same-section switches map to the same EMusic, so the running track continues.
        if (lastTrack != new_track)
        {
            m_sound_manager.StartTrack(new_track, lastTrack);
            lastTrack = new_track;
        }
	}

    /// <summary>
    /// Editor trigger: ticking b_CollectObjects outside play mode runs the collector once.
    /// </summary>
    void Update()
    {
        if (!Application.isPlaying && b_CollectObjects)
        {
            b_CollectObjects = false;
            f_CollectAllObjects();
        }
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, which is needed because every screen but
    /// one is inactive in the scene.
    /// </summary>
    void f_CollectAllObjects()
    {
        _corr = Resources.FindObjectsOfTypeAll<xCorrection>();
        _GOs = Resources.FindObjectsOfTypeAll<GameObj_Base>();
        _scenes = Resources.FindObjectsOfTypeAll<Game_Manager>();
        _sprite_anims = Resources.FindObjectsOfTypeAll<SpriteObjAnimation>();

        for (int i = 0; i < _scenes.Length; i++)
        {
            // Each screen manager gets its GameObj_Base children, including inactive ones.
            _scenes[i].m_all_GameObj = _scenes[i].GetComponentsInChildren<GameObj_Base>(true);
        }
    }

    /// <summary>
    /// Draws vertical yellow guides at the left and right anchor x positions, from y 2 to -2,
    /// shifted 10 units along z.
    /// </summary>
    void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
        Vector3 pos_offset = new Vector3(0f, 0f, 10f);

        Gizmos.color = Color.yellow;
        Vector3 line_1_start = new Vector3(m_AnchorLeft.position.x, 2f, transform.position.z) + pos_offset;
        Vector3 line_1_end = new Vector3(m_AnchorLeft.position.x, -2f, transform.position.z) + pos_offset;
        Gizmos.DrawLine(line_1_start, line_1_end);
        Vector3 line_2_start = new Vector3(m_AnchorRight.position.x, 2f, transform.position.z) + pos_offset;
        Vector3 line_2_end = new Vector3(m_AnchorRight.position.x, -2f, transform.position.z) + pos_offset;
        Gizmos.DrawLine(line_2_start, line_2_end);

    }
}
