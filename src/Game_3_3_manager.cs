/*
 * Runs a scene that opens by fading a snow cover sprite out along curve_Snow. m_Lapa then offers
 * an item and the item controller starts. SetPosition moves a dirt particle effect to a point and
 * plays it; G33_Carrot calls it on take and respawn. At ten completed jobs, m_Lapa's hand comes
 * on, the rabbit appears and cheers, and FinishGame plays the final salute before returning
 * through BackButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_3_3_manager : Game_Manager
{

	public G31_Rabbit m_Rabbit;
    public G12_Lapa m_Lapa;
    public SpriteRenderer m_Snow;
    public AnimationCurve curve_Snow;
    public float f_snow_time = 2;
    public ParticleSystem m_Dirt_PS;

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Snow.color = new Color(1, 1, 1, 1);
        m_Snow.gameObject.SetActive(true);
        m_Lapa.DefaultAllItems();
        m_Dirt_PS.Stop();
    }

    public override void ActivateControl()
    {
        m_Playing = true;
        StartCoroutine("IActivate");
    }


    IEnumerator IActivate()
    {
        // Alpha follows curve_Snow from t=0 to 1 over f_snow_time seconds (2 s by default), then
        // is forced to 0 and the sprite is hidden, whatever value the curve ends on.
        for (float t = 0; t < 1; t += Time.deltaTime / f_snow_time)
        {
            m_Snow.color = new Color(1, 1, 1, curve_Snow.Evaluate(t));
            yield return null;
        }
        m_Snow.color = new Color(1, 1, 1, 0);
        m_Snow.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        m_Lapa.NextItem();

        yield return new WaitForSeconds(1);

        // The followed item is cleared before the controller is initialized, so nothing carries
        // over into this scene.
        Scene_Manager.insta.m_itemController.m_follow_Item = null;
        Scene_Manager.insta.m_itemController.Initilization();
    }

    public override void Event1_On_Screen()
    {
        if (m_JobCounter == 0)
        {
            Fingers_Manager.insta.StartFinger(m_Help_Fingers[0]);
        }
    }

    public override void SetPosition(Vector3 pos)
    {
        m_Dirt_PS.transform.position = pos;
        m_Dirt_PS.Play();
    }

    public override void JobComplite()
    {
        base.JobComplite();
        if (m_JobCounter==10)
        {
            StartCoroutine("IDelayedHand");
            m_Rabbit.Complite();
        }
    }

    IEnumerator IDelayedHand()
    {
        m_Lapa.GetHandOn(true);
        yield return new WaitForSeconds(1);
        m_Rabbit.Spawn();
        // Waits for the rabbit's move to finish (f_move_time + 0.05 s) before showing it happy.
        yield return new WaitForSeconds(m_Rabbit.m_Mover.f_move_time + 0.05f);
        m_Rabbit.Happy();
        yield return new WaitForSeconds(1);
        FinishGame();
    
    }

    public override void Lapa_OnScreen()
    {
        // m_Lapa arriving on screen takes its item only once all ten jobs are done.
        if (m_JobCounter == 10)
        {
            m_Lapa.TakeItem(true);
        }
    }

    public override void FinishGame()
    {
        base.FinishGame();
        UI_Manager.insta.but_BackToMenu.GetAway();
        StartCoroutine(IFinishGame());
    }

    IEnumerator IFinishGame()
    {
        Scene_Manager.insta.FinalSalut();
        yield return new WaitForSeconds(time_finish);
        BackButton();
    }

    public override void BackButton()
    {
        // Hides the Next button, which this scene never shows, before the base back handling runs.
        UI_Manager.insta.but_Next.GetAway();
        base.BackButton();
    }


}
