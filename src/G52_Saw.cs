/*
 * Drives a saw that cuts along a wood piece's m_points when it is dropped with m_Cut_Point over a
 * valid piece, playing dust, sound and a back-and-forth mover while it cuts. e_State walks none,
 * toPoint0, toPoint2. The approach to the first point is short, and each later leg is sent its
 * length times f_cutting_Speed. After the last point the piece is completed and the manager counts
 * a job. A drop anywhere else returns the saw.
 */
using UnityEngine;

public class G52_Saw : G_Following_Item 
{
	public enum EState
	{
		none,
		toPoint0,
		toPoint2,
	}

	public Transform m_Cut_Point;
	public SinMove_Forward m_Saw_Mover;
	private Vector3 m_Saw_def_pos;
	public ParticleSystem m_Dust_PS;
	public float f_cutting_Speed = 0.75f;

	/// <summary>
	/// Set in ItemFree from the verified target and read by every later On_Target_Position; it must
	/// carry at least two m_points.
	/// </summary>
	private G52_WoodPiece m_WoodPiece;
	private int i_WoodPiece_point;
	private EState e_State;

	public override void Init()
	{
		base.Init ();
		m_Dust_PS.Stop();
		m_Saw_def_pos = m_Saw_Mover.transform.localPosition;
	}

	public override void Init_AtStart()
	{
		base.Init_AtStart();
		m_enabled = false;
		m_WoodPiece = null;
		m_Dust_PS.Stop();
		m_Saw_Mover.Stop();
		m_Saw_Mover.transf.localPosition = m_Saw_def_pos;
		transf.position = m_Spawn_Point;
	}

	public override void On_Screen()
	{
		base.On_Screen();
		m_Resp_Point = transf.position;
		b_mayTaken = true;
		EnableCollider(true);
	}

	public override void Taken()
	{
		base.Taken ();
		e_State = EState.none;
		m_enabled = false;
	}

	public override void ItemFree ()
	{
		if(Verify(m_Cut_Point.position))
		{
			m_WoodPiece = m_target.GetComponent< G52_WoodPiece >();

			// Hides every helper except the chosen piece's own, so only its guide stays visible
			// during the cut.
			if(m_Help_Obj.Length > 0)
			{
				for(int i=0; i<m_Help_Obj.Length; i++)
				{
					if(m_Help_Obj[i] != m_WoodPiece.m_Helper)
					{
						m_Help_Obj[i].Obj.SetActive(false);
					}
				}
			}
			m_WoodPiece.Touched();
			i_WoodPiece_point = 0;
			e_State = EState.toPoint0;
			// The value passed is the distance to point 0 capped at 0.5, so a saw 0.3 away passes
			// 0.3 and one 2 away passes 0.5.
			StartCoroutine( I_Item_Move_To_Target_Position(m_WoodPiece.m_points[i_WoodPiece_point].position, Mathf.Min(0.5f,((Vector2)transf.position - (Vector2)m_WoodPiece.m_points[i_WoodPiece_point].position).magnitude), transf.rotation ) );
		}
		else
		{
			Helps_Off();
			base.ItemFree();
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}

	public override void On_Target_Position ()
	{
		if(e_State == EState.toPoint0)
		{
			SoundManager.insta.PlaySoundLoop(a_Work_Sound);
			m_enabled = true;
			e_State = EState.toPoint2;
			m_Dust_PS.Play();
			// The index goes from 0 to 1 here; with f_cutting_Speed 0.75 a 2-unit leg passes 1.5.
			i_WoodPiece_point++;
			m_Saw_Mover.Play();
			StartCoroutine( I_Item_Move_To_Target_Position(m_WoodPiece.m_points[i_WoodPiece_point].position, ((Vector2)transf.position - (Vector2) m_WoodPiece.m_points[i_WoodPiece_point].position).magnitude * f_cutting_Speed, transf.rotation ) );
		}
		else if(e_State == EState.toPoint2)
		{
			i_WoodPiece_point++;
			// Past the last point, the piece's own helper is switched off and the effects stop.
			// The piece, the scene and the manager are then told in that order before the saw is
			// released.
			if(i_WoodPiece_point >= m_WoodPiece.m_points.Length)
			{
				if(m_Help_Obj.Length > 0)
				{
					for(int i=0; i<m_Help_Obj.Length; i++)
					{
						if(m_Help_Obj[i] == m_WoodPiece.m_Helper)
						{
							m_Help_Obj[i].Obj.SetActive(false);
							m_Help_Obj[i].m_enabled = false;
						}
					}
				}
				m_Saw_Mover.Stop();
				m_Dust_PS.Stop();
				m_enabled = false;
				e_State = EState.none;
				SoundManager.insta.StopSoundLoop();
				m_WoodPiece.Complite();
				Scene_Manager.insta.ItemPlaced(m_WoodPiece.transform.position, ESound.s_Magic_1);
				Scene_Manager.insta.m_current_manager.JobComplite();
				base.ItemFree();
			}
			else
			{
				StartCoroutine( I_Item_Move_To_Target_Position(m_WoodPiece.m_points[i_WoodPiece_point].position, ((Vector2)transf.position - (Vector2) m_WoodPiece.m_points[i_WoodPiece_point].position).magnitude * f_cutting_Speed, transf.rotation ) );
			}
		}
	}

	public override void On_Resp ()
	{
		base.On_Resp ();
		
		// Once the job count reaches i_Need_Jobs_Counter the saw stays untakeable; the manager
		// raises that target and sets b_mayTaken again between desks.
		if(Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
		{
		}
		else
		{
			b_mayTaken = true;
		}		
	}
}
