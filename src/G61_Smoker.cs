/*
 * A draggable smoker that drives bees away. While it is held, each LateUpdate checks for a
 * collider at the kick point and touches any bee found there. Taken starts the smoke animation,
 * particles and loop sound, and ItemFree stops them all. Back at its respawn point, it ends the
 * smoker step if the job counter equals i_Need_Jobs_Counter; otherwise it can be taken again.
 */
using UnityEngine;

public class G61_Smoker : G_Following_Item
{
	public Transform m_Kick_Point;
	public SpriteObjAnimation m_Smoke_Animator;
	public ParticleSystem m_Smoke_PS;

	public override void Init_AtStart ()
	{
		transf.position = m_Spawn_Point;
		m_Smoke_Animator.gameObject.SetActive(false);
		m_Smoke_PS.Stop();
		Obj.SetActive(false);
	}
	public override void On_Screen ()
	{
		base.On_Screen ();
		// The respawn point is wherever the smoker stands when it comes on screen.
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider(true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}
	public override void Taken ()
	{
		base.Taken ();
		m_Smoke_Animator.gameObject.SetActive(true);
		m_Smoke_Animator.PlayAnimation();
		m_Smoke_PS.Play();

		SoundManager.insta.PlaySoundLoop_2(a_Work_Sound);
		m_enabled = true;
	}
	public override void ItemFree ()
	{
		base.ItemFree ();
		m_enabled = false;
		m_Smoke_Animator.StopAnimation();
		m_Smoke_Animator.gameObject.SetActive(false);
		m_Smoke_PS.Stop();

		SoundManager.insta.StopSoundLoop_2();
	}
	private void LateUpdate () 
	{
		if(m_enabled)
		{
			// A ray with zero direction, filtered by m_RayMask, used here to find a collider at
			// the kick point.
			hitInfo = Physics2D.Raycast((Vector2)m_Kick_Point.position, Vector2.zero, 3.1f, m_RayMask);
			if(hitInfo)
			{
				G61_Bee bee = hitInfo.collider.GetComponent<G61_Bee>();
				if(bee != null)
				{
					// This runs every frame the kick point stays on a bee, so the bee loses one
					// health per frame.
					bee.Touched();
				}
			}
		}
	}
	public override void On_Resp ()
	{
		base.On_Resp ();
		if(Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
		{
			Scene_Manager.insta.m_current_manager.Complite("smoker", true);
		}
		else
		{
			b_mayTaken = true;
		}
	}
}
