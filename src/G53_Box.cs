/*
 * A box that hands out the world positions of its m_Point2 slots in random order, each once, and
 * refills the pool in Init_AtStart. When it comes on screen it stops following to a respawn point
 * and informs the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class G53_Box : G_Following_Item 
{
	public Transform m_Point0;
	public Transform [] m_Point2;
	private List<Transform> m_Points2list = new List<Transform>();

	public List<Transform> m_Childs = new List<Transform>();

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		m_Childs.Clear();

		transf.position = m_Spawn_Point;
		m_Points2list.Clear();
		for(int i=0; i<m_Point2.Length; i++)
		{
			m_Points2list.Add(m_Point2[i]);
		}
	}

	public override void On_Screen()
	{
		base.On_Screen();
		b_Follow_to_resp = false;
		EnableCollider(true);
		Scene_Manager.insta.m_current_manager.Event1_On_Screen();
	}

	public Vector3 GetPoint2()
	{
		Vector3 _slot = Vector3.zero;
		// With four slots left, Random.value*3 is rounded to 0..3, and the end indices are half as
		// likely as the middle ones. The chosen slot is removed, so there must be a slot left for
		// every call.
		int ind = Mathf.RoundToInt(Random.value * (m_Points2list.Count-1));
		_slot = m_Points2list[ind].position;

		m_Points2list.RemoveAt(ind);

		return _slot;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		for(int i=0; i<m_Point2.Length; i++)
		{
			Gizmos.DrawWireSphere(m_Point2[i].position, 0.025f);
		}
	}
}
