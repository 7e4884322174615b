/*
 * Runs the rabbit game with m_Lapa. ActivateControl spawns the rabbit, asks m_Lapa for the next
 * item and initialises the item controller with no follow item. Job count 9 is the turning point.
 * JobComplite then calls GetHandOn after 0.25 s. Event2_Off_Screen at that count starts the snow,
 * the rabbit's sad sequence and the Next button, which switches to m_Game_3_2.
 */
using UnityEngine;
using System.Collections;

public class Game_3_1_manager : Game_Manager 
    {
        public G12_Lapa m_Lapa;

        public G31_Rabbit m_Rabbit;

        public ParticleSystem m_Snow_PS;

        public override void Init_AtStart()
            {
                base.Init_AtStart();

                // The snow particles stay stopped until IDelayedFinish plays them.
                m_Snow_PS.Stop();
                UI_Manager.insta.but_Next.NewOffset(new Vector3(0.2f, -0.2f, 0f));

                m_Lapa.DefaultAllItems();
            }

        public override void ActivateControl()
            {
                m_Playing = true;
                StartCoroutine("ISeeds");
            }

        IEnumerator ISeeds()
            {
                m_Rabbit.Spawn();
                yield return new WaitForSeconds(0.75f);
                // m_Lapa is asked for its next item 0.75 s after the rabbit spawns, and the
                // controller starts 0.75 s after that.
                m_Lapa.NextItem();
                yield return new WaitForSeconds(0.75f);

                Scene_Manager.insta.m_itemController.m_follow_Item = null;

                Scene_Manager.insta.m_itemController.Initilization();
            }

        public override void ItemTaken()
            {
                // VerifyHandOff runs only when m_Lapa does not need an item.
                if(!m_Lapa.m_need_Item)
                    m_Lapa.VerifyHandOff();
            }
        
        public override void Event1_On_Screen()
            {
                // The help finger appears only before the first job is counted.
                if(m_JobCounter == 0)
                {
                    Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
                }
            }

        public override void Event2_Off_Screen()
            {
                if(m_JobCounter == 9)
                {
                    StartCoroutine("IDelayedFinish");
                }
            }
        public override void JobComplite()
            {
                base.JobComplite();
                if(m_JobCounter == 9)
                {
                    StartCoroutine("IDelayedHand");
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
            }

        IEnumerator IDelayedFinish()
            {
                // Timeline: snow starts, the rabbit turns sad 1 s later, and the Next button
                // appears 1.5 s after that. Sad adds its own delays inside that window.
                m_Snow_PS.Play();
                yield return new WaitForSeconds(1.0f);
                m_Rabbit.Sad();
                yield return new WaitForSeconds(1.5f);

                UI_Manager.insta.but_Next.GetOn();
            }

        public override void NextButton()
            {
                // Both buttons are hidden before the time_finish wait. After it, the scene
                // switches to m_Game_3_2, passing this game object.
                UI_Manager.insta.but_BackToMenu.GetAway();
                UI_Manager.insta.but_Next.GetAway();
                StartCoroutine(INextGameDelayed());
            }
        IEnumerator INextGameDelayed()
            {
                yield return new WaitForSeconds(time_finish);
                Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_3_2);
            }
    }
