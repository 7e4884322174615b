/*
 * Launches pooled bees at random screen edges and gives each a hive. Spawn gathers inactive bees
 * until the small and big quotas are used. It fills a list with every hive twice and removes each
 * hive entry as it is assigned, so one call sends at most two bees to a hive. GetBeeRandomPosition
 * retries until the point is at least 0.2 units from every active bee, and gives each bee a lower
 * z.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_6_1_Bee_spawner : GameObj_Base
{
	public G61_Bee[] m_Bees;
	public G61_Hive[] m_Hives;
	private Rect rect_Spawn_range;
	private float _z;
	public override void Init()
	{
		base.Init();
		float _buf = 0.2f;
		// The Rect fields hold edges, not sizes. x is left minus 0.2, y is the anchor y plus 0.2
		// (the top edge), width is right x plus 0.2, and height is anchor y minus 1.
		rect_Spawn_range = new Rect(Scene_Manager.insta.m_AnchorLeft.position.x - _buf, 
		                            Scene_Manager.insta.m_AnchorLeft.position.y + _buf, 
		                    		Scene_Manager.insta.m_AnchorRight.position.x + _buf,
		            				Scene_Manager.insta.m_AnchorLeft.position.y - 1);
	}
	public override void Init_AtStart ()
	{
		for(int i = 0; i < m_Bees.Length; i ++)
		{
			m_Bees[i].Obj.SetActive(false);
		}
		_z = 0;
	}
	private List<G61_Bee> m_bee_temp = new List<G61_Bee>();
	private List<G61_Hive> m_hives_temp = new List<G61_Hive>();
	public void Spawn(int _bee_small, int _bee_big)
	{
		m_bee_temp.Clear();
		for(int i = 0; i < m_Bees.Length; i ++)
		{
			if(!m_Bees[i].Obj.activeSelf)
			{
				// A bee qualifies only while its own size still has quota left.
				if(!m_Bees[i].b_Big && _bee_small > 0 || m_Bees[i].b_Big && _bee_big > 0)
				{
					m_bee_temp.Add(m_Bees[i]);
					if(!m_Bees[i].b_Big && _bee_small > 0)
						_bee_small--;
					if(m_Bees[i].b_Big && _bee_big > 0)
						_bee_big--;
				}
			}
		}

		m_hives_temp.Clear();
		for(int i = 0; i < m_Hives.Length; i ++)
		{
			m_hives_temp.Add(m_Hives[i]);
			m_hives_temp.Add(m_Hives[i]);
		}
		for(int i = 0; i < m_bee_temp.Count; i ++)
		{
			// Maps Random.value onto indices 0 to Count-1, with the end indices half as likely.
			// With 4 entries, values below 1/6 pick index 0.
			int _rand = Mathf.RoundToInt(Random.value * (m_hives_temp.Count - 1));
			m_bee_temp[i].Spawn(GetBeeRandomPosition(), m_hives_temp[_rand]);
			m_hives_temp.RemoveAt(_rand);
		}
		
	}
	private Vector3 GetBeeRandomPosition()
	{
		Vector3 _pos = Vector3.zero;
		// Each call lowers z by 0.01, so bees spawned after the same Init_AtStart get distinct
		// depths.
		_z -= 0.01f;
		_pos.z = _z;
		bool _occupied;
		do
		{
			float _rand = Random.value;
			// About a third each: the top edge at a random x, the left edge at a random y, or the
			// right edge at a random y.
			if(_rand < 0.34f)
			{
				_pos.x = Random.Range(rect_Spawn_range.x, rect_Spawn_range.width);
				_pos.y = rect_Spawn_range.y;
			}
			else if(_rand >= 0.34f && _rand < 0.67f)
			{
				_pos.y = Random.Range(rect_Spawn_range.y, rect_Spawn_range.height);
				_pos.x = rect_Spawn_range.x;
			}
			else
			{
				_pos.y = Random.Range(rect_Spawn_range.y, rect_Spawn_range.height);
				_pos.x = rect_Spawn_range.width;
			}
			float _buf = 0.2f;
			_occupied = false;
			for(int i = 0; i < m_Bees.Length; i ++)
			{
				if(m_Bees[i].Obj.activeSelf)
				{
					float _dist = ((Vector2)m_Bees[i].transf.position - (Vector2)_pos).magnitude;
					if(_dist < _buf)
					{
						_occupied = true;
						break;
					}
				}
			}
		}
		while(_occupied);
		return _pos;
	}
}
