/*
 * Runs the banana-catching round. After ActivateControl, bananas are taken from an inactive pool
 * at a fixed interval and dropped at a spawn point chosen relative to the monkey. Each banana
 * caught in the basket arrives as JobComplite, which advances the progress bar. When
 * i_Need_Bananas is reached, Win stops spawning and plays a timed sequence: monkey animation,
 * clouds and grey sky, rain and thunder, a think bubble, then the Next button. Meanwhile
 * LateUpdate scrolls the sea and recycles waves. m_Playing decides whether IRespBanan reschedules
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_1_1_manager : Game_Manager
{
	public g_11_Monkey m_Monkey;
	public Transform[] m_Banan_resp_points;
	public SinRotateAccelerator[] m_Banan_Acels;
	public Vector2 v_Time_Resp_Banan = new Vector2 (1, 1); // 1-й раз/дальше время

	[Header ("/ Bananas\\")]
	public g_11_Banan[] m_Bananas; 
	private WaitForSeconds w_resp_banan; // Время через которое респятся бананы
	private List<Transform> m_resp_point_temp = new List<Transform> ();
		public int i_Need_Bananas = 10;
	[Header ("\\ Bananas /")]

	public g_11_ProgressBar m_Progress_Bar;

	// Sea
	public Transform m_Sea;
		public Vector3 v_Sea_move_speed = new Vector3 (-0.2f, 0, 0);
	private int i_frame_count;
		private int i_frame_count_max = 50;
	public Transform[] m_Waves;
		private float f_wave_x;
		private float f_wave_delta_x = 5.55f;

	// ** Sky
	public SpriteRenderer m_Sky_Render;
		public Color m_Sky_Color_grey;

	// ** Clouds
	public bool b_Clouds_Init;
	public Transform[] m_Clouds;
		[SerializeField] public Vector3[] m_Clouds_end_pos;
		[SerializeField] public Vector3[] m_Clouds_start_pos;
		public float f_Clouds_Time = 2; // время анимации появления

	// ** Thunder
	public ParticleSystem m_Rain_ps;
	public AudioClip a_Banan_resp_sound;
	public AudioClip a_Rain_and_Thunder_sound;

	public override void Init()
	{
		base.Init ();
		// The interval is cached once here, so a later change to v_Time_Resp_Banan.y has no effect
		// until Init runs again.
		w_resp_banan = new WaitForSeconds (v_Time_Resp_Banan.y);
	}

	public override void Init_AtStart()
	{
		base.Init_AtStart ();
		
		UI_Manager.insta.but_Next.NewOffset( new Vector3(0.2f, -0.2f, 0));

		// Cloud
		for (var c = 0; c < m_Clouds.Length; c++)
		{
			m_Clouds [c].gameObject.SetActive (false);
		}

		m_Rain_ps.Stop ();

		m_Progress_Bar.Init_AtStart ();

		for (var i = 0; i < m_Bananas.Length; i++)
		{
			m_Bananas [i].Obj.SetActive (false);
		}

		for (var i = 0; i < m_Waves.Length; i++)
		{
			m_Waves [i].gameObject.SetActive (false);
		}
		f_wave_x = 0;

		m_Sea.localPosition = new Vector3 (0, -1f, 0);
		i_frame_count = 0;
		m_Sky_Render.color = Color.white;

		// f_wave_x was just reset to 0, so these two calls place waves at local x 0 and −5.55.
		NewWave ();
		NewWave ();
	}

	public override void ActivateControl()
	{
		m_Playing = true;

		StartCoroutine ("IStartResp");
		UI_Manager.insta.m_ProgressBar.GetOn ();
		m_Monkey.Initilization ();

		//*** Finger
		Fingers_Manager.insta.StartFinger (m_Help_Fingers [0]);

		//***
		Scene_Manager.insta.BlockControlCollider (false);
	}

	private IEnumerator IStartResp()
	{
		// 1-й раз
		yield return new WaitForSeconds (v_Time_Resp_Banan.x);
		// It is started by name so that Win's StopCoroutine("IRespBanan") can stop it.
		StartCoroutine ("IRespBanan");
	}
	
	private IEnumerator IRespBanan()
	{
		yield return w_resp_banan;

		// Какой банан активировать?
		for (var i = 0; i < m_Bananas.Length; i++)
		{
			// The first inactive banana is reused; if every banana is active, none spawns this
			// cycle, but the loop still continues.
			if (m_Bananas [i].Obj.activeSelf == false)
			{
				SoundManager.insta.PlaySound (a_Banan_resp_sound, this);
				m_Bananas [i].Spawn (GetRespPoint ());
				break;
			}
		}

		// While m_Playing, it reschedules itself, and each run waits w_resp_banan before spawning.
		if (m_Playing == true) StartCoroutine ("IRespBanan");
	}

	private Transform GetRespPoint ()
	{
		// Отобрать координаты появления банана ближайшие к обезьяне.
		m_resp_point_temp.Clear ();

		// Exactly three spawn points are read: index 0 left, 1 centre, 2 right.
		var dist1 = Mathf.Abs (m_Banan_resp_points [0].position.x - m_Monkey.transf.position.x); // влево
		var dist2 = Mathf.Abs (m_Banan_resp_points [1].position.x - m_Monkey.transf.position.x); // по центру
		var dist3 = Mathf.Abs (m_Banan_resp_points [2].position.x - m_Monkey.transf.position.x); // вправо

		// If the centre is strictly nearest, left and right are the candidates; if left or right
		// is nearest, the centre is the only one. Example: points at x −2, 0, 2 with the monkey at
		// 0 gives dist2 = 0, so left or right is picked. On a tie between left and centre, the
		// second branch picks the centre.
		if (dist2 < dist1 && dist2 < dist3)
		{
			m_resp_point_temp.Add (m_Banan_resp_points [0]); // центр ближе, берем лев и прав
			m_resp_point_temp.Add (m_Banan_resp_points [2]);
		}
		else if (dist1 <= dist2 && dist1 <= dist3)
		{
			m_resp_point_temp.Add (m_Banan_resp_points [1]); // слева, далее центр
		}
		else if (dist3 <= dist1 && dist3 <= dist2)
		{
			m_resp_point_temp.Add (m_Banan_resp_points [1]); // справа, далее центр
		}

		// ** выключить спавнер
		var id = Mathf.RoundToInt( Random.value * (m_resp_point_temp.Count - 1) );
		for (var i = 0; i < m_Banan_resp_points.Length; i++)
		{
			if (m_Banan_resp_points [i] == m_resp_point_temp [id])
			{
				// m_Banan_Acels is indexed in parallel with m_Banan_resp_points, so the
				// accelerator at the chosen point's index plays.
				m_Banan_Acels [i].Play ();
			}
		}

		return m_resp_point_temp [id];
	}

	private void LateUpdate()
	{
		// The sea drifts by v_Sea_move_speed per Find.dt; by default that is −0.2 on x.
		m_Sea.localPosition += v_Sea_move_speed * Find.dt;

		i_frame_count++;
		// The wave check runs only once every i_frame_count_max frames (50 by default).
		if (i_frame_count >= i_frame_count_max)
		{
			i_frame_count = 0;

			// Проверка на крайнию левую волну
			var pos = Scene_Manager.insta.m_AnchorRight.position.x;

			for (var i = 0; i < m_Waves.Length; i++)
			{
				if (m_Waves[i].gameObject.activeSelf == true)
				{
					// The first active wave whose world x exceeds the right anchor is hidden and
					// replaced, so at most one wave is recycled per check.
					if (m_Waves [i].position.x > pos)
					{
						m_Waves [i].gameObject.SetActive (false);
						NewWave ();
						break;
					}
				}
			}
		}
	}

	private void NewWave()
	{
		for (var i = 0; i < m_Waves.Length; i++)
		{
			if (m_Waves [i].gameObject.activeSelf == false )
			{
				// If every wave is already active, NewWave does nothing.
				m_Waves [i].localPosition = new Vector3 (f_wave_x, 0, 0);
				m_Waves [i].gameObject.SetActive (true);
				// Each new wave is placed 5.55 further toward negative local x than the previous
				// one.
				f_wave_x -= f_wave_delta_x;
				break;
			}
		}
	}

	//#####################################################
	//#####################################################
	//#####################################################

	public override void JobComplite()
	{
		base.JobComplite ();

		// Не белее установленого колличество чтоб не ушло в минус счетчик
		if (m_JobCounter <= i_Need_Bananas)
		{
			// Example with 10 needed: the 5th catch sets the bar to 0.5, the 10th sets it to 1 and
			// calls Win, and later catches change nothing.
			m_Progress_Bar.SetValue ((float)m_JobCounter / i_Need_Bananas);
			if (m_JobCounter == i_Need_Bananas)
			{
				Win();
			}
		} 
	}

	private void Win()
	{
		// Only the spawn loop stops; bananas already falling keep their state.
		StopCoroutine ("IRespBanan");

		UI_Manager.insta.m_ProgressBar.GetAway ();
		// Removing the monkey from input ends player movement for the rest of the round.
		InputClass.insta.RemoveController (m_Monkey);

		StartCoroutine ("IWin");
	}

	private IEnumerator IWin()
	{
		// AM Monkey
		m_Monkey.CollectBananas ();
		yield return new WaitForSeconds (2.5f);

		// Cloud
		for (var c = 0; c < m_Clouds.Length; c++)
		{
			m_Clouds [c].localPosition = m_Clouds_start_pos [c];
			m_Clouds [c].gameObject.SetActive (true);
		}

		// Over f_Clouds_Time seconds (2 by default), the sky fades from white to m_Sky_Color_grey
		// and each cloud slides from its start to its end position. Both position arrays need at
		// least m_Clouds.Length entries.
		for (var t = 0f; t < 1; t += Time.deltaTime / f_Clouds_Time)
		{
			m_Sky_Render.color = Color.Lerp (Color.white, m_Sky_Color_grey, t);
			for (var c = 0; c < m_Clouds.Length; c++)
			{
				m_Clouds [c].localPosition = Vector3.Lerp (m_Clouds_start_pos [c] , m_Clouds_end_pos [c], t);
			}

			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		// Thunder
		SoundManager.insta.PlaySoundLoop_2 (a_Rain_and_Thunder_sound);
		// Rained
		m_Rain_ps.Play ();

		yield return new WaitForSeconds (0.5f);

		m_Monkey.Frozen ();
		yield return new WaitForSeconds (2f);
		m_Monkey.Think_Bubble ();
		yield return new WaitForSeconds (1f);
		UI_Manager.insta.but_Next.GetOn ();
	}


	//#####################################################
	// Override

	public override void NextButton()
	{
		UI_Manager.insta.but_BackToMenu.GetAway ();
		UI_Manager.insta.but_Next.GetAway ();
		StartCoroutine (INextGameDelayed ());
	}
	private IEnumerator INextGameDelayed ()
	{
		// Waits time_finish, then switches from this manager's object to the Game_1_2 scene.
		yield return new WaitForSeconds (time_finish);
		Scene_Manager.insta.SwitchScene (gameObject, Scene_Manager.insta.m_Game_1_2);
	}

	public override void BackButton()
	{
		UI_Manager.insta.but_Next.GetAway ();
		UI_Manager.insta.m_ProgressBar.GetAway ();
		m_Monkey.StopMove();
		base.BackButton ();
	}

	public override void DisableManager()
	{
		// The animation is stopped only when the monkey object is active.
		if (m_Monkey.Obj.activeSelf)
		{
			m_Monkey.StopAnimation ();
		}
	}
}
