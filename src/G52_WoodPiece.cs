/*
 * A wood piece the saw cuts along m_points. Touched starts its particles, and Complite disables
 * its collider and helper, then either drops the piece out of view or shows a hole and reports
 * "desk" done to the manager. Init_AtStart restores the position saved in Init.
 */
using UnityEngine;
using System.Collections;

public class G52_WoodPiece : GameObj_Base 
{
	public Collider2D m_Collider;
	public G_Helper m_Helper;
	public Transform [] m_points;

	private Vector3 m_RespPoint;

	public GameObject m_Hole;
	public ParticleSystem m_PS;

	public bool b_Fall = true;
	public float f_FallTime = 1f;

	public override void Init ()
	{
		base.Init();
		m_RespPoint = transf.position;
	}

	public override void Init_AtStart ()
	{
		transf.position = m_RespPoint;
		if(m_Hole != null)
		{
			m_Hole.SetActive(false);
		}
		if(m_PS != null)
		{
			m_PS.Stop();
		}
		m_Collider.enabled = true;
		Obj.SetActive(true);
	}

	public override void Touched ()
	{
		if(m_PS != null)
		{
			m_PS.Play();
		}
	}

	public override void Complite ()
	{
		m_Collider.enabled = false;
		if(m_Helper != null)
		{
			m_Helper.m_enabled = false;
		}
		// Only the non-falling branch stops the particles and reports to the manager.
		if(b_Fall)
		{
			StartCoroutine("IFall");
		}
		else
		{
			if(m_Hole != null)
			{
				m_Hole.SetActive(true);
			}
			if(m_PS != null)
			{
				m_PS.Stop();
			}
			Scene_Manager.insta.m_current_manager.Complite("desk",true);
		}
	}

	IEnumerator IFall()
	{
		Vector3 pos1 = transf.position;
		Vector3 pos2 = new Vector3(pos1.x,m_Offset.y,pos1.z);

		// Moves straight down to m_Offset.y over f_FallTime seconds; with f_FallTime 1 at 60
		// frames a second the loop runs about 60 frames, then the end position is set exactly and
		// the piece is hidden.
		for(float t=0f; t<1f; t+= Time.deltaTime/f_FallTime)
		{
			transf.position = Vector3.Lerp(pos1, pos2, t);
			yield return null;
		}
		transf.position = pos2;
		Obj.SetActive(false);
	}
}
