/*
 * Runs a staged building game around a side panel that offers one item list at a time. JobComplite
 * picks the stage from m_JobCounter: ice bricks first, ropes become draggable at 10, window items
 * at 13, further snowballs at 16 and 17, snowman parts at 18 and the penguin's walk home at 29.
 * Windows and doors are chosen through SetWindow and SetDoor and confirmed with the Next button.
 * i_Windows tracks those steps. i_current_snowball and b_TakeBall tie the "panel_R" reports to the
 * current snowball.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_2_3_manager : Game_Manager 
    {
        public G23_Pinguin m_Pinguin;
        public G13_Panel_RightSide m_Panel;

        public List<G_Following_Item> m_Items_IceBrix;
        public G_Following_Item[] m_Ropes;
        public TimeScale[] m_RopesScale;

        public List<G_Following_Item> m_Items_Windows;
        public List<G_Following_Item> m_Items_Doors;
        public GameObject[] m_Windows;
        public GameObject[] m_Doors;
        int i_Windows;

        public List<G_Following_Item> m_Items_SnowBalls;
        int i_current_snowball;
        bool b_TakeBall;

        public List<G_Following_Item> m_Items_SnowManParts;

        public override void Init_AtStart()
            {
                base.Init_AtStart();
                // The snowball list is passed to the panel before the panel's own Init_AtStart
                // runs.
                m_Panel.GetFakeRespPos(m_Items_SnowBalls);

                m_Panel.m_GameManager = this;
                m_Panel.Init_AtStart();

                UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.65f, 0f));

                RandomizePanelItems();

                // Every item list starts hidden; only the ice bricks are given to the panel here.
                for(int i = 0; i < m_Items_IceBrix.Count; i ++)
                {
                    m_Items_IceBrix[i].Obj.SetActive(false);
                    m_Items_IceBrix[i].Helps_Off();
                }
                for(int i = 0; i < m_Items_Windows.Count; i ++)
                {
                    m_Items_Windows[i].Obj.SetActive(false);
                }
                for(int i = 0; i < m_Items_Doors.Count; i ++)
                {
                    m_Items_Doors[i].Obj.SetActive(false);
                }

                for(int i = 0; i < m_Items_SnowBalls.Count; i ++)
                {
                    m_Items_SnowBalls[i].Obj.SetActive(false);
                }

                for(int i = 0; i < m_Items_SnowManParts.Count; i ++)
                {
                    m_Items_SnowManParts[i].Obj.SetActive(false);
                    m_Items_SnowManParts[i].Helps_Off();
                }

                // Index 0 hides every window and door; i_Windows is reset first, so the Next button
                // does not appear.
                i_Windows = 0;
                CButton_Prm _prm = new CButton_Prm();
                _prm._int = 0;
                SetWindow(_prm);
                SetDoor(_prm);

                m_Panel.SetItems(m_Items_IceBrix);

                for(int i = 0; i < m_RopesScale.Length; i ++)
                {
                    m_RopesScale[i].Obj.SetActive(false);
                }

                for(int i = 0; i < m_Ropes.Length; i ++)
                {
                    // Layer 2 is Unity's built-in Ignore Raycast layer, so the ropes cannot be
                    // picked until job 10 moves them to the "Item" layer.
                    m_Ropes[i].Obj.layer = 2;
                }

                i_current_snowball = 0;

                b_TakeBall = false;
            }

        void RandomizePanelItems()
            {
                for(int i = 0; i < 10; i ++)
                {
                    // Random.value lies in [0,1], so each index falls in 0..Count-4 and the last
                    // three items never move. Example: with 12 bricks, the swaps use indices 0 to
                    // 8, ten times over.
                    int rand1 = Mathf.RoundToInt(Random.value * (m_Items_IceBrix.Count - 4));
                    int rand2 = Mathf.RoundToInt(Random.value * (m_Items_IceBrix.Count - 4));

                    G_Following_Item tmp = m_Items_IceBrix[rand1];
                    m_Items_IceBrix[rand1] = m_Items_IceBrix[rand2];
                    m_Items_IceBrix[rand2] = tmp;
                }
            }

        public override void ActivateControl()
            {
                m_Playing = true;
                StartCoroutine("IActivate");
            }

        IEnumerator IActivate()
            {
                // The panel slides in first, and the item controller is initialised 1 s later.
                m_Panel.StartMove(true);
                yield return new WaitForSeconds(1.0f);

                Scene_Manager.insta.m_itemController.Initilization();
            }

        public override void ItemTaken()
            {
                // The panel is blocked while an item is carried, and ItemFree below unblocks it.
                m_Panel.UnBlockItems(false);
            }

        public override void ItemFree()
            {
                m_Panel.UnBlockItems(true);
            }

        public override void JobComplite()
            {
                base.JobComplite();
                m_Panel.UnBlockItems(true);
                // The counter is checked after the base increment. Counts without a branch only
                // unblock the panel.
                if(m_JobCounter == 10)
                {
                    for(int i = 0; i < m_RopesScale.Length; i ++)
                    {
                        m_RopesScale[i].StartScale();
                    }

                    for(int i = 0; i < m_Ropes.Length; i ++)
                    {
                        m_Ropes[i].Obj.layer = LayerMask.NameToLayer("Item");
                    }
                }
                else if(m_JobCounter == 13)
                {
                    StartCoroutine("IDealyedIceBrixComplited");
                }
                else if(m_JobCounter > 15 && m_JobCounter < 18)
                {
                    // Counts 16 and 17 spawn snowballs 1 and 2; snowball 0 comes from
                    // INextGameDelayed, so the list needs at least three.
                    i_current_snowball ++;
                    m_Items_SnowBalls[i_current_snowball].Spawn();
                }
                else if(m_JobCounter == 18)
                {
                    for(int i = 0; i < m_Items_SnowBalls.Count; i ++)
                    {
                        m_Items_SnowBalls[i].DefaultParent();
                    }
                    StartCoroutine("IDealyedSnowBallsComplited");
                }
                else if(m_JobCounter == 29)
                {
                    StartCoroutine("IWin");
                }
            }

        IEnumerator IDealyedIceBrixComplited()
            {
                m_Panel.StartMove(false);
                // Waits for the panel to finish sliding out, plus 0.25 s, before swapping its
                // items; then waits 0.75 s before sliding it back in.
                yield return new WaitForSeconds(m_Panel.f_MoveTime + 0.25f);
                m_Panel.SetItems(m_Items_Windows);
                yield return new WaitForSeconds(0.75f);
                m_Panel.StartMove(true);
            }

        IEnumerator IDealyedSnowBallsComplited()
            {
                m_Panel.SetItems(m_Items_SnowManParts);
                yield return new WaitForSeconds(0.75f);
                m_Panel.StartMove(true);
            }

        IEnumerator IWin()
            {
                yield return new WaitForSeconds(0.25f);
                m_Panel.StartMove(false);
                yield return new WaitForSeconds(0.75f);
                m_Pinguin.GoHome();
            }

        public void SetWindow(CButton_Prm _prm)
            {
                for(int i = 0; i < m_Windows.Length; i ++)
                {
                    // _int is one-based: 2 shows m_Windows[1] only, while 0 or any value past the
                    // array hides them all.
                    m_Windows[i].SetActive((_prm._int - 1 == i) ? true : false);
                }

                // The placement effect always plays at the first window's position, whichever
                // window was picked.
                if(_prm._int > 0 && _prm._int <= 4)
                    Scene_Manager.insta.ItemPlaced(m_Windows[0].transform.position, ESound.s_Magic_1);

                // i_Windows goes 0 → 1 on the first window pick, then 1 → 2 in SetDoor; each step
                // shows the Next button.
                if(i_Windows == 0 && _prm._int != 0)
                {
                    i_Windows = 1;
                    UI_Manager.insta.but_Next.GetOn();
                }
            }

        public void SetDoor(CButton_Prm _prm)
            {
                for(int i = 0; i < m_Doors.Length; i ++)
                {
                    // Uses the same one-based rule as SetWindow: _int 0 hides every door.
                    m_Doors[i].SetActive((_prm._int - 1 == i) ? true : false);
                }

                if(_prm._int > 0 && _prm._int <= 4)
                    Scene_Manager.insta.ItemPlaced(m_Doors[0].transform.position, ESound.s_Magic_1);

                // Checks i_Windows rather than _int, so any door call after a window has been
                // chosen moves the state on, even with _int 0.
                if(i_Windows == 1)
                {
                    i_Windows = 2;
                    UI_Manager.insta.but_Next.GetOn();
                }
            }

        public override void NextButton()
            {
                // This increment bypasses JobComplite, so no stage branch there runs for this
                // step.
                m_JobCounter ++;
                StartCoroutine(INextGameDelayed());
            }

        IEnumerator INextGameDelayed()
            {
                m_Panel.StartMove(false);
                yield return new WaitForSeconds(0.25f);

                UI_Manager.insta.but_Next.GetAway();

                yield return new WaitForSeconds(0.5f);

                // i_Windows 1 means windows are picked and doors come next; 2 means doors are
                // done, so the penguin walks in and the snowball phase begins without the panel.
                if(i_Windows == 1)
                {
                    m_Panel.SetItems(m_Items_Doors); 
                    // Window items are reset and hidden once the panel switches to doors.
                    for(int i = 0; i < m_Items_Windows.Count; i ++)
                    {
                        m_Items_Windows[i].Init_AtStart();
                        m_Items_Windows[i].Obj.SetActive(false);
                    }
                }
                else if(i_Windows == 2)
                {
                    // Snowball phase timeline: wait 0.5 s and spawn the penguin, wait 3.5 s and
                    // spawn snowball 0, empty the panel, then show the help finger 1.25 s later.
                    yield return new WaitForSeconds(0.5f);

                    Scene_Manager.insta.BlockControlCollider(false);
                    m_Pinguin.Spawn();
                    yield return new WaitForSeconds(3.5f);
                    i_current_snowball = 0;
                    m_Items_SnowBalls[i_current_snowball].Spawn();
                    m_Panel.SetItems(null);
                    yield return new WaitForSeconds(1.25f);
                    Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
                }

                yield return new WaitForSeconds(0.5f);

                // The panel returns only outside the snowball phase; there, the snowball's
                // "snowball" report brings it back.
                if(i_Windows != 2)
                {
                    m_Panel.StartMove(true);
                    Scene_Manager.insta.BlockControlCollider(false);
                }
                
            }

        public override void Taken()
            {
                m_Panel.StartMove(false);
                // b_TakeBall marks that a snowball reached the panel, so the next "panel_R" report
                // with false counts one job.
                b_TakeBall = true;
            }

        public override void Complite(string _string, bool _value)
            {
                if(_string == "panel_R")
                {
                    if(_value)
                    {
                        // A true report while the counter is 15 to 17 releases the current
                        // snowball back through its ItemFree.
                        if(m_JobCounter >= 15 && m_JobCounter < 18)
                        {
                            m_Items_SnowBalls[i_current_snowball].ItemFree();
                        }
                    }
                    else if(b_TakeBall)
                    {
                        b_TakeBall = false;
                        JobComplite();
                    }
                }

                if(_string == "snowball" && _value)
                {
                    m_Panel.StartMove(true);
                }
            }

        public override void FinishGame()
            {
                base.FinishGame();
                UI_Manager.insta.but_BackToMenu.GetAway();
                StartCoroutine(IFinishGame());
            }

        /// <summary>
        /// The salute plays first, and the Back logic runs only after time_finish seconds.
        /// </summary>
        IEnumerator IFinishGame()
            {
                Scene_Manager.insta.FinalSalut();
                yield return new WaitForSeconds(time_finish);

                BackButton();
            }

        public override void BackButton()
            {
                UI_Manager.insta.but_Next.GetAway();
                base.BackButton();
            }

        public override void DisableManager()
            {
                // The penguin's animator is stopped only while the penguin is active. The panel is
                // reset and then hidden.
                if(m_Pinguin.Obj.activeSelf)
                {
                    m_Pinguin.m_Animator.StopPlayback();
                }
                m_Panel.Init_AtStart();
                m_Panel.Obj.SetActive(false);
            }
    }
