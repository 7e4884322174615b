/*
 * Base class for one mini-game. Init_AtStart makes it Scene_Manager's current manager, so the
 * virtual hooks are called on it by items such as G_Following_Item. It also resets the counters
 * and every listed game object, and hides the items. BackButton blocks input and sounds, then
 * switches scenes after time_back seconds. FinishGame blocks control and starts the fullscreen
 * stars and a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Game_Manager : MonoBehaviour
{
    public int i_Game_Number;
    public bool b_BackButtonAtStart = true;
    public GameObject m_BackButton_Scene;
    public bool b_NextButton;

    public float time_back = 0.75f;
    public float time_start = 1f;
    public float time_finish = 2f;

    public CFingerPrms[] m_Help_Fingers;
	public G_Following_Item[] m_Items;
	public GameObj_Base[] m_all_GameObj;

    [HideInInspector]
    public bool m_Playing;
	[HideInInspector]
	public int m_JobCounter;

	protected bool m_back_buttom_pressed;
	protected bool m_inited;

    public virtual void Init()
    {
        m_inited = true;
    }

    public virtual void Init_AtStart()
    {
        // Stopping all coroutines keeps a pending BackToChooseGameDelayed from a previous round
        // from switching the scene.
        StopAllCoroutines();

        Scene_Manager.insta.m_current_manager = this;
        Scene_Manager.insta.BackGameButton(this);
        if (b_BackButtonAtStart) { UI_Manager.insta.but_BackToMenu.GetOn(); }
        // The shared Next button is given this manager only when b_NextButton is set, and cleared
        // otherwise so it stops reaching an earlier manager.
        if (b_NextButton) { Scene_Manager.insta.m_Next_Button.m_receiver = this; } else { Scene_Manager.insta.m_Next_Button.m_receiver = null; }

        m_Playing = false;
        m_JobCounter = 0;
        m_back_buttom_pressed = false;

        for (int i = 0; i < m_all_GameObj.Length; i++)
            m_all_GameObj[i].Init_AtStart();


        // Items are hidden after their resets, so they stay hidden until something such as
        // Item_Move_On_Screen activates them.
        for (int i = 0; i < m_Items.Length; i++)
        {
            m_Items[i].Obj.SetActive(false);
        }
    }

	public virtual void ActivateControl(){}

    public virtual void StartGame() { }

    public virtual void NextButton() { }

    public virtual void BackButton()
    {
		m_back_buttom_pressed = true;
		// b_Block makes TouchItemControl ignore every gesture until the scene changes.
		Scene_Manager.insta.m_itemController.b_Block = true;
		SoundManager.insta.StopSoundLoop();
		SoundManager.insta.StopSoundLoop_2();
		SoundManager.insta.StopSoundLoop_3();
        Scene_Manager.insta.BlockControlCollider(true);
        StartCoroutine(BackToChooseGameDelayed());
    }

    IEnumerator BackToChooseGameDelayed()
    {
        // The menu and Next buttons are hidden right away; the scene only switches after
        // time_back seconds.
        UI_Manager.insta.but_BackToMenu.GetAway();
        UI_Manager.insta.but_Next.GetAway();
        yield return new WaitForSeconds(time_back);
        Scene_Manager.insta.SwitchScene(gameObject, m_BackButton_Scene);
    }

	public virtual void FinishGame()
	{
        Scene_Manager.insta.BlockControlCollider(true);
        m_Playing = false;
		
		Scene_Manager.insta.m_Stars_PS_Fullscreen.SetActive(true);
		SoundManager.insta.PlaySound (ESound.s_Magic_1, this);
	}

	public virtual void DisableManager(){}

	public virtual void Lapa_OnScreen(){}
	public virtual void ItemTaken(){}
	public virtual void ItemFree(){}
	public virtual void ItemOnResp(){}
	public virtual void Event1_On_Screen(){}
	public virtual void Event2_Off_Screen(){}

	public virtual void JobComplite()
    {
		// The counter is reset to 0 by Init_AtStart and only increased here.
		m_JobCounter ++;
	}

	public virtual void Taken(){}
	public virtual void SetColor(Color _color){}
    public virtual void Panel_Button_Pressed(int _num){}
	public virtual void CheckBlock(bool value){}
	public virtual void Complite(string _string, bool _value){}
	public virtual Vector3 GetVector3() { return Vector3.zero; }
	public virtual void SetPosition(Vector3 pos){}
    public virtual void ItemCounter(int _num)
    {
    }

}
