/*
 * Extracts honey from a comb. SotaInside registers the comb and resets counters and arrows. Each
 * WorkSetup(true) call counts one rotation, turns the handle and passes progress to the comb. At
 * i_Rotates_needs rotations it stops the loop sound, ends the arrows and calls the comb's
 * WorkComplite. Four false calls in a row only stop the sound. HoneyFlow fades the cap, pours
 * honey while the jar advances three times, restores the cap and reports JobComplite.
 */
using UnityEngine;
using System.Collections;

public class G61_HonetBucket : G_Following_Item
{
	public Transform m_Sota_Point_1;
	public Transform m_Sota_Point_2;

	public GameObject m_HoneyMask;
	public Transform m_Handle;
	public float f_Handle_angle = 360 * 3;
	public int i_Rotates_needs = 36;
	private int i_nums_of_rotate;
	public G2_Arrows m_Arrows;

	private G61_Sota m_Sota;

	public SpriteRenderer m_Cap;
	public ParticleSystem m_Honey_PS;

	public G61_Banka m_Banka;
	private bool b_sound_enable;
	private int i_false_counterMax = 4;
	private int i_false_counter;

	public override void Init()
	{
		base.Init();
		// The respawn point is moved to x=0 and keeps the bucket's current y and z.
		m_Resp_Point = new Vector3(0, transf.position.y ,transf.position.z);
	}
	public override void Init_AtStart ()
	{
		transf.position = m_Spawn_Point;
		m_Handle.rotation = Quaternion.identity;

		m_Arrows.Obj.SetActive(false);

		m_Cap.color = Color.white;
		m_Honey_PS.Stop();
		m_HoneyMask.SetActive(false);
		Obj.SetActive(false);
	}
	public override void On_Screen ()
	{
		base.On_Screen ();
		EnableCollider(true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}
	public void SotaInside(G61_Sota _sota)
	{
		i_nums_of_rotate = 0;
		m_Sota = _sota;
		// Resetting the counters here makes each new comb start from zero rotations with the sound
		// off.
		b_sound_enable = false;
		i_false_counter = 0;

		m_HoneyMask.SetActive(true);
		m_Arrows.Init_AtStart();
		m_Arrows.Initilization();
	}
	public override void WorkSetup (bool value)
	{
		if(value)
		{
			i_false_counter = 0;
			if(!b_sound_enable)
			{
				SoundManager.insta.PlaySoundLoop(a_Work_Sound);
				b_sound_enable = true;
			}
			i_nums_of_rotate ++;
			// With the defaults of 36 rotations and 1080 degrees, rotation 12 gives _per = 1/3 and
			// a handle angle of 360 degrees.
			float _per = (float)i_nums_of_rotate / i_Rotates_needs;
			m_Handle.rotation = Quaternion.Euler(new Vector3(0, 0, f_Handle_angle * _per));
			m_Sota.Work(_per);
			if(i_nums_of_rotate >=  i_Rotates_needs)
			{
				b_sound_enable = false;
				SoundManager.insta.StopSoundLoop();
				m_Arrows.EndRotation();
				m_Sota.WorkComplite();
				m_HoneyMask.SetActive(false);
			}
		}
		else
		{
			i_false_counter ++;
			// Each successful call resets this counter, so only i_false_counterMax consecutive
			// misses stop the loop sound.
			if(i_false_counter >= i_false_counterMax)
			{
				b_sound_enable = false;
				SoundManager.insta.StopSoundLoop();
			}
		}
	}
	public override void WorkCancel ()
	{
		b_sound_enable = false;
		SoundManager.insta.StopSoundLoop();
	}
	public void HoneyFlow()
	{
		StartCoroutine("IHoneyFlow");
	}
	private IEnumerator IHoneyFlow()
	{
		Color col2 = new Color(1, 1, 1, 0);
		for(float t = 0; t < 1; t += Time.deltaTime / 0.25f)
		{
			m_Cap.color = Color.Lerp(Color.white, col2, t);
			yield return null;
		}
		m_Cap.color = col2;
		yield return new WaitForSeconds(0.25f);
		m_Honey_PS.Play();

		// The jar advances three times, one second apart, while the honey particles play.
		for(int i = 0; i < 3; i ++)
		{
			yield return new WaitForSeconds(1.0f);
			m_Banka.BankaNext();
		}

		m_Honey_PS.Stop();
		yield return new WaitForSeconds(0.25f);
		for(float t = 0; t < 1; t += Time.deltaTime / 0.25f)
		{
			m_Cap.color = Color.Lerp(col2, Color.white, t);
			yield return null;
		}
		m_Cap.color = Color.white;
		Scene_Manager.insta.m_current_manager.JobComplite();
	}
}
