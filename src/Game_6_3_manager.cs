/*
 * Runs a house-building scene in three panel steps: house parts dragged from a side panel, then a
 * window choice, then a door choice. JobComplite reacts to m_JobCounter: at 4 and 5 it brings in
 * the roof and the chimney, at 6 it swaps the panel for the saw, and at 8 it sends the saw away
 * and loads the window items. SetWindow and SetDoor move i_Windows from 0 to 1 to 2, turning on
 * Next at each step. NextButton reads i_Windows to load the doors or to switch scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class Game_6_3_manager : Game_Manager
{

    public G13_Panel_RightSide m_Panel;
    public List<G_Following_Item> m_Items_HouseParts;
    
    public G_Following_Item m_Rooth;
    public TimeScale m_RoothScale;
    public G_Following_Item m_Dimohod;
    public TimeScale m_DimohodScale;

    public G52_Saw m_Saw;
    public List<G_Following_Item> m_Items_Windows;
    public List<G_Following_Item> m_Items_Doors;

    public GameObject[] m_Windows;
    public GameObject[] m_Doors;
    int i_Windows = 0;


    public override void Init_AtStart()
    {
        base.Init_AtStart();

        m_Panel.m_GameManager = this;
        m_Panel.Init_AtStart();
        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.65f, 0f));

        RandomizePanelItems();

        for (int i = 0; i < m_Items_HouseParts.Count; ++i)
        {
            m_Items_HouseParts[i].Obj.SetActive(false);
            m_Items_HouseParts[i].Helps_Off();
        }
        for (int i = 0; i < m_Items_Windows.Count; ++i)
        {
            m_Items_Windows[i].Obj.SetActive(false);  
        }
        for (int i = 0; i < m_Items_Doors.Count; ++i)
        {
            m_Items_Doors[i].Obj.SetActive(false);
        }

        // The picking state starts over before the reset calls below, so they show no Next button.
        i_Windows = 0;
        CButton_Prm prm = new CButton_Prm();
        prm._int = 0;
        SetWindow(prm);
        SetDoor(prm);


        m_Panel.SetItems(m_Items_HouseParts);

        // Roof and chimney start hidden and on layer 2, Unity's Ignore Raycast layer, so they
        // can't be picked until JobComplite moves them to the Item layer at counts 4 and 5.
        m_RoothScale.Obj.SetActive(false);
        m_Rooth.Obj.layer = 2;
        m_DimohodScale.Obj.SetActive(false);
        m_Dimohod.Obj.layer = 2;

    }

    #region +++++Panel+++++++

    void RandomizePanelItems()
    {
        G_Following_Item _item;
        for (int i = 0; i < 5; i++)
        {
            // Random.value lies in 0 to 1, so a and b range over 0 to Count-3 and the last two
            // entries keep their places. With 8 parts, only indices 0 to 5 take part in the five
            // swaps.
            int a = Mathf.RoundToInt(Random.value * (m_Items_HouseParts.Count - 3));
            int b = Mathf.RoundToInt(Random.value * (m_Items_HouseParts.Count - 3));
            _item = m_Items_HouseParts[a];
            m_Items_HouseParts[a] = m_Items_HouseParts[b];
            m_Items_HouseParts[b] = _item;
        }
    }

    #endregion


    #region ++++++ Game ++++++++

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }
    IEnumerator IActivate()
    {
        // The panel enters after 0.25 s, and the first help finger and the item controller start a
        // second later.
        yield return new WaitForSeconds(0.25f);
        m_Panel.StartMove(true);

        yield return new WaitForSeconds(1f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    #region +++++Item Events+++++++

    public override void ItemTaken()
    {
        // While an item is held, the panel's items are blocked; ItemFree and JobComplite unblock
        // them.
        m_Panel.UnBlockItems(false);
    }

    public override void ItemFree()
    {
        m_Panel.UnBlockItems(true);

    }
    public override void Event1_On_Screen()
    {
        if (m_JobCounter == 6)
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
    }

    #endregion


    #region ++++++JobComplite+++++++

    public override void JobComplite()
    {
        base.JobComplite();

        m_Panel.UnBlockItems(true);
        if (m_JobCounter == 4)
        {
            SoundManager.insta.PlaySound(ESound.s_Item_OnScreen, this);
            m_RoothScale.StartScale();
            m_Rooth.Obj.layer = LayerMask.NameToLayer("Item");
        }
        else if (m_JobCounter == 5)
        {
            SoundManager.insta.PlaySound(ESound.s_Item_OnScreen, this);
            m_DimohodScale.StartScale();
            m_Dimohod.Obj.layer = LayerMask.NameToLayer("Item");
        }
        else if (m_JobCounter == 6)
        {
            StartCoroutine("IDealyedHousePartsComplited");
        }
        else if (m_JobCounter == 8)
        {
            StartCoroutine("IDealyedSawComplited");
        }
    }

    IEnumerator IDealyedHousePartsComplited()
    {
        m_Panel.StartMove(false);
        // Waiting the panel's move time plus 0.5 s lets the panel leave before the saw comes on.
        yield return new WaitForSeconds(m_Panel.f_MoveTime + 0.5f);
        m_Saw.Item_Move_On_Screen();
    }

    public void SetWindow(CButton_Prm _prm)
    {
        for (int i = 0; i < m_Windows.Length; ++i)
        {
            // A value from 1 to the window count shows only window _int-1, and 0 hides all of
            // them; for example, _int 2 shows only m_Windows[1].
            m_Windows[i].SetActive((_prm._int - 1) == i ? true:false);
        }

        if (_prm._int > 0 && _prm._int <= 4)
        {
            // For values 1 to 4, the placement effect plays at the first window's position
            // whichever window was picked.
            Scene_Manager.insta.ItemPlaced(m_Windows[0].transform.position, ESound.s_Magic_1);
        }

        // i_Windows goes 0 to 1 on the first real window pick, which enables Next for the windows
        // step.
        if (i_Windows == 0 && _prm._int != 0)
        {
            i_Windows = 1;
            UI_Manager.insta.but_Next.GetOn();
        }

    }
    public void SetDoor(CButton_Prm _prm)
    {
        for (int i = 0; i < m_Doors.Length; ++i)
        {
            m_Doors[i].SetActive((_prm._int - 1) == i ? true : false);
        }

        if (_prm._int > 0 && _prm._int <= 4)
        {
            Scene_Manager.insta.ItemPlaced(m_Doors[0].transform.position, ESound.s_Magic_1);
        }

        // Any door call while in window state 1 moves to state 2, even with _int 0, so the reset
        // in Init_AtStart relies on i_Windows still being 0 there.
        if (i_Windows == 1)
        {
            i_Windows = 2;
            UI_Manager.insta.but_Next.GetOn();
        }
    }

    IEnumerator IDealyedSawComplited()
    {
        // f_follow_ToResp_speed and f_Activated_speed are waited on as seconds, so the saw
        // finishes returning before it leaves, and it leaves before the window items load.
        yield return new WaitForSeconds(m_Saw.f_follow_ToResp_speed);
        m_Saw.Item_Move_Off_Screen();
        yield return new WaitForSeconds(m_Saw.f_Activated_speed + 0.25f);
        m_Panel.SetItems(m_Items_Windows);
        yield return new WaitForSeconds(0.25f);
        m_Panel.StartMove(true);
    }

    public override void NextButton()
    {
        // Next also counts as a job, so the counter keeps growing past 8 through the window and
        // door steps.
        m_JobCounter++;
        StartCoroutine(INextGameDelayed());
    }

    IEnumerator INextGameDelayed()
    {
        m_Panel.StartMove(false);
        yield return new WaitForSeconds(0.25f);
        UI_Manager.insta.but_Next.GetAway();
        yield return new WaitForSeconds(0.5f);
        // i_Windows 1 means a window was chosen: doors replace windows on the panel, and the
        // window items are reset and hidden. 2 means a door was chosen as well, and the scene
        // switches to Scene_Manager's m_Game_6_4.
        if (i_Windows == 1)
        {
            m_Panel.SetItems(m_Items_Doors);
            for (int i = 0; i < m_Items_Windows.Count; ++i)
            {
                m_Items_Windows[i].Init_AtStart();
                m_Items_Windows[i].Obj.SetActive(false);
            }
        }
        else if (i_Windows == 2)
        {
            UI_Manager.insta.but_BackToMenu.GetAway();
            yield return new WaitForSeconds(0.5f);
            Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_6_4);
        }

        yield return new WaitForSeconds(0.5f);
        // After a scene switch, the panel stays away and BlockControlCollider(false) is skipped.
        // Otherwise the panel returns 1.25 s after Next was pressed.
        if (i_Windows != 2)
        {
            m_Panel.StartMove(true);
            Scene_Manager.insta.BlockControlCollider(false);
        }
        
        

    }


    #endregion



    #endregion


}
