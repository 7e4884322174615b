/*
 * Runs the straw and house stage, with m_JobCounter as the step. Counters 0, 2 and 4 cover rolling
 * and cutting a ball, and 1, 3 and 5 cover its reveal and release. At 6 the balls reset and the
 * house parts come in, through counter 9. Windows and doors are then picked with SetWindow and
 * SetDoor. i_Windows tracks the picking, and NextButton moves on, first to doors and then to
 * Game_4_3. The panel, the Lapa hand and the balls call back through ItemTaken, ItemFree, Complite
 * and Taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_4_2_manager : Game_Manager
{

    public G13_Panel_RightSide m_Panel;
    public G12_Lapa m_Lapa;
    public G31_Rabbit m_Jerboa;

    public List<G_Following_Item> m_Items_SolomaBalls;
    /// <summary>
    /// Index into m_Items_SolomaBalls of the ball in play. It is raised only by INextBall.
    /// </summary>
    int i_current_ball = 0;
    /// <summary>
    /// Set by Taken and used once by the "panel_R" false callback to finish a job.
    /// </summary>
    bool b_TakeBall = false;

    public List<G_Following_Item> m_Items_HouseParts;
    public List<G_Following_Item> m_Items_Windows;
    public List<G_Following_Item> m_Items_Doors;
    public GameObject[] m_Windows;
    public GameObject[] m_Doors;

    /// <summary>
    /// 0 means no window chosen, 1 means a window chosen and doors next, and 2 means a door chosen.
    /// </summary>
    int i_Windows = 0;

    public override void Init_AtStart()
    {
        base.Init_AtStart();

        // The panel receives the ball list before the balls themselves are reset.
        m_Panel.GetFakeRespPos(m_Items_SolomaBalls);
        m_Panel.m_GameManager = this;
        m_Panel.Init_AtStart();
        m_Lapa.DefaultAllItems();
        UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.65f, 0));

        for (int i = 0;  i < m_Items_SolomaBalls.Count;  i++)
        {
            m_Items_SolomaBalls[i].Init_AtStart();
            m_Items_SolomaBalls[i].Obj.SetActive(false);
        }

        for (int i = 0; i < m_Items_HouseParts.Count; i++)
        {
            m_Items_HouseParts[i].Obj.SetActive(false);
            m_Items_HouseParts[i].Helps_Off();
        }

        for (int i = 0; i < m_Items_Windows.Count; i++)
        {
            m_Items_Windows[i].Obj.SetActive(false);
        }

        for (int i = 0; i < m_Items_Doors.Count; i++)
        {
            m_Items_Doors[i].Obj.SetActive(false);
        }

        CButton_Prm t = new CButton_Prm();
        t._int = 0;

        // Option 0 hides every window and door and plays no effect; i_Windows is reset after
        // because these calls can raise it.
        SetWindow(t);
        SetDoor(t);
        i_Windows = 0;

        b_TakeBall = false;

        i_current_ball = 0;
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }

    IEnumerator IActivate()
    {
        yield return new WaitForSeconds(0.25f);
        m_Panel.SetItems(null);
        // The first ball rolls in a quarter second after control starts. The finger help and the
        // item controller follow one second later.
        m_Items_SolomaBalls[i_current_ball].Spawn();
        yield return new WaitForSeconds(1f);
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        Scene_Manager.insta.m_itemController.Initilization();
    }

    public override void Event1_On_Screen()
    {
        // The help finger shows only on the first pass.
        if(m_JobCounter == 0)
        Fingers_Manager.insta.StartFinger(m_Help_Fingers[1]);
    }

    public override void ItemTaken()
    {
        // While a ball is being worked, a take goes to that ball. After balls one and two it sends
        // the panel away and brings the next ball. After the third it only moves the panel, and
        // during house building it blocks the panel items.
        if (m_JobCounter == 0 || m_JobCounter == 2 || m_JobCounter == 4)
        {
            m_Items_SolomaBalls[i_current_ball].Taken();
        }
        else
            if
           (m_JobCounter == 1 || m_JobCounter == 3)
        {
            m_Panel.StartMove(false);
            StartCoroutine("INextBall");
        }
        else
            if (m_JobCounter == 5)
        {
            m_Panel.StartMove(false);
        }
        else
            if
       (m_JobCounter >= 6 && m_JobCounter < 9)
        {
            m_Panel.UnBlockItems(false);
        }
    }

    public override void ItemFree()
    {
        if (m_JobCounter == 0 || m_JobCounter == 2 || m_JobCounter == 4)
        {
            m_Items_SolomaBalls[i_current_ball].Helps_Off();
        }

        if (m_JobCounter >= 6 && m_JobCounter < 9)
        {
            m_Panel.UnBlockItems(true);
        }
    }

    IEnumerator INextBall()
    {
        yield return new WaitForSeconds(0.5f);
        i_current_ball++;
        // There is no bound check here: this runs only at counters 1 and 3, which raise a 0 index
        // to 1 and 2.
        m_Items_SolomaBalls[i_current_ball].Spawn();
    }

    public override void JobComplite()
    {
        base.JobComplite();

        if (m_JobCounter == 1 || m_JobCounter == 3 || m_JobCounter == 5)
        {
            // The counter after base.JobComplite chooses the step. At 1, 3 or 5 the cut ball
            // reveals its item and the hand returns 0.25 seconds later.
            m_Items_SolomaBalls[i_current_ball].WorkComplite();
            StartCoroutine("IDelayedHand");
        }
        else
            if(m_JobCounter == 6)
        {
            // At 6 all balls are hidden and reset before the house parts come in.
            for (int i = 0;  i < m_Items_SolomaBalls.Count;  i++)
            {
                m_Items_SolomaBalls[i].Init_AtStart();
                m_Items_SolomaBalls[i].Obj.SetActive(false);
            }

            StartCoroutine("IBuildHouse");
        }
        else
            if(m_JobCounter == 9)
        {
            StartCoroutine("IHouseComplited");
        }
    }

    IEnumerator IBuildHouse()
    {
        m_Panel.SetItems(m_Items_HouseParts);
        yield return new WaitForSeconds(0.5f);
        m_Panel.StartMove(true);
    }

    IEnumerator IHouseComplited()
    {
        m_Panel.StartMove(false);

        yield return new WaitForSeconds(0.5f);

        m_Jerboa.Spawn();

        yield return new WaitForSeconds(0.75f);

        m_Panel.SetItems(m_Items_Windows);

        yield return new WaitForSeconds(0.75f);

        m_Panel.StartMove(true);
    }

    public void SetWindow(CButton_Prm _prm)
    {
        for (int i = 0; i < m_Windows.Length; i++)
        {
            // Option n turns on entry n-1 only: 2 shows m_Windows[1], and 0 hides all.
            m_Windows[i].SetActive((_prm._int - 1 == i) ? true: false);
        }

        // The effect plays at the first window's spot for options 1 to 4.
        if (_prm._int > 0 && _prm._int <= 4)
            Scene_Manager.insta.ItemPlaced(m_Windows[0].transform.position, ESound.s_Magic_1);

        // Only the first non-zero choice moves i_Windows to 1 and brings the Next button.
        if( i_Windows == 0 && _prm._int != 0)
        {
            i_Windows = 1;
            UI_Manager.insta.but_Next.GetOn();
        }
    }

    public void SetDoor(CButton_Prm _prm)
    {
        for (int i = 0; i < m_Doors.Length; i++)
        {
            m_Doors[i].SetActive((_prm._int - 1 == i) ? true : false);
        }

        if (_prm._int > 0 && _prm._int <= 4)
            Scene_Manager.insta.ItemPlaced(m_Doors[0].transform.position, ESound.s_Magic_1);

        // Any door call, including option 0, advances 1 to 2. DisableManager clears i_Windows
        // first, and with 0 the window call leaves it at 0, so the door call does too.
        if (i_Windows == 1)
        {
            i_Windows = 2;
            UI_Manager.insta.but_Next.GetOn();
        }
    }

    public override void NextButton()
    {
        // Raising the counter here keeps later JobComplite checks from matching old steps.
        m_JobCounter ++;
        StartCoroutine(INextGameDelayed());
    }

    IEnumerator INextGameDelayed()
    {
        m_Panel.StartMove(false);

        // The jerboa cheers only after a door was chosen.
        if (i_Windows == 2)
        {
            m_Jerboa.Happy();
        }

        yield return new WaitForSeconds(0.25f);

        UI_Manager.insta.but_Next.GetAway();

        yield return new WaitForSeconds(0.5f);

        // i_Windows 1 means windows are done: offer doors and reset the window items.
        if (i_Windows == 1)
        {
            m_Panel.SetItems(m_Items_Doors);

            for (int i = 0; i < m_Items_Windows.Count; i++)
            {
                m_Items_Windows[i].Init_AtStart();
                m_Items_Windows[i].Obj.SetActive(false);
            }
        }
        else
            if (i_Windows == 2)
            { 
               for (int i = 0; i < m_Items_Doors.Count; i++)
               {
                  m_Items_Doors[i].Init_AtStart();
                  m_Items_Doors[i].Obj.SetActive(false);
               }
            }

        yield return new WaitForSeconds(0.5f);

        // After doors the scene switches to Game_4_3. Before that, the panel returns and the
        // control collider is freed.
        if (i_Windows != 2)
        {
            m_Panel.StartMove(true);
            Scene_Manager.insta.BlockControlCollider(false);
        }
        else
        {
            Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_4_3);
        }
    }

    public override void Complite(string _string, bool _value)
    {
        if(_string == "panel_R")
        {
            if (_value)
            {
                // The panel finished arriving: at 1, 3 or 5 the current ball is released.
                if (m_JobCounter == 1 || m_JobCounter == 3 || m_JobCounter == 5)
                {
                    m_Items_SolomaBalls[i_current_ball].ItemFree();
                }
            }
            else
            {
                // The panel left after the hand took an item, which ends the job once.
                if (b_TakeBall)
                {
                    b_TakeBall = false;
                    JobComplite();
                }

            }
        }

        if (_string == "soloma")
        {
            if (_value)
            {
                // The reveal finished, so the panel comes in. A finished roll instead has the Lapa
                // hand move to its next item.
                m_Panel.StartMove(true);
            }
            else
            {
                m_Lapa.SetItemNumber(-1);
                m_Lapa.NextItem();
            }
        }
    }

    IEnumerator IDelayedHand()
    {
        yield return new WaitForSeconds(0.25f);

        m_Lapa.GetHandOn(true);
    }

    public override void Taken()
    {
        m_Lapa.TakeItem(true);
        b_TakeBall = true;
    }

    public override void DisableManager()
    {
        for (int i = 0; i < m_Items_SolomaBalls.Count; i++)
        {
            m_Items_SolomaBalls[i].Init_AtStart();
            m_Items_SolomaBalls[i].Obj.SetActive(false);
        }

        for (int i = 0; i < m_Items_HouseParts.Count; i++)
        {
            m_Items_HouseParts[i].Obj.SetActive(false);
            m_Items_HouseParts[i].Helps_Off();
        }

        for (int i = 0; i < m_Items_Windows.Count; i++)
        {
            m_Items_Windows[i].Obj.SetActive(false);
        }

        for (int i = 0; i < m_Items_Doors.Count; i++)
        {
            m_Items_Doors[i].Obj.SetActive(false);
        }

        CButton_Prm t = new CButton_Prm();
        t._int = 0;

        i_Windows = 0;
        SetWindow(t);
        SetDoor(t);
    }
}
