/*
 * A honeycomb frame carried to the honey bucket, with m_state recording each stage. Taken lifts
 * the comb toward m_Resp_Point_2 while following the controller, then passes to the base Taken.
 * ItemFree over a bucket whose m_enabled is false starts a two-leg move into it, driven by
 * On_Target_Position through toBucket1 and toBucket2. Otherwise the comb returns home through
 * I_FollowToRespPoint_2. The bucket reports progress through Work and ends with WorkComplite,
 * which lifts the comb out as fromBucket. The comb then becomes empty and flies home, where
 * On_Resp reports the job done.
 */
using UnityEngine;
using System.Collections;

public class G61_Sota : G_Following_Item
{
	public Vector3 m_ItemOffset_2;

	public Transform m_Honey;
	public Transform m_Honey_Point_1;
	public Transform m_Honey_Point_2;

	public SinColorBlinkers m_Blinker;

	public EState m_state = EState.full;

	private G61_HonetBucket m_honey_bucket;

	private Vector3 m_Item_Point;
	private Vector3 m_Resp_Point_2;

	public override void Init()
	{
		base.Init();
		m_Resp_Point = transf.position;
		m_Spawn_Point = m_Resp_Point;
		m_Item_Point = m_Resp_Point + m_ItemOffset;
		// The second respawn point lies past the item offsets and one unit lower in z.
		m_Resp_Point_2 = m_Item_Point + m_ItemOffset_2 + new Vector3(0, 0, -1);
	}
	public override void Init_AtStart ()
	{
		base.Init_AtStart();
		m_Honey.localPosition = m_Honey_Point_1.localPosition;
		m_Honey.gameObject.SetActive(true);
		transf.position = m_Spawn_Point;
		m_state = EState.full;
		Obj.SetActive(false);
	}

	public override void Activate ()
	{
		m_state = EState.full;
		base.Activate ();
		m_Blinker.Play();
	}
	private Vector3 v_itemcontroller_pos; 
	public override void Taken ()
	{
		SoundManager.insta.PlaySound(a_Work_Sound, this);
		v_itemcontroller_pos = Scene_Manager.insta.m_itemController.transf.position;
		StartCoroutine("ITaken");
	}
	private IEnumerator ITaken()
	{
		yield return new WaitForSeconds(0.1f);
		transf.position += new Vector3(0, 0, -1);
		Vector3 _pos1 = transf.position;
		Vector3 _pos2 = m_Resp_Point_2;

		for(float t = 0; t < 1; t += Time.deltaTime / 0.1f)
		{
			Vector3 tPos = Vector3.Lerp(_pos1, _pos2, t);
			// Adds how far the item controller has moved since Taken, so the lift follows the
			// player's drag.
			tPos += Scene_Manager.insta.m_itemController.transf.position - v_itemcontroller_pos;
			transf.position =  tPos;
			yield return null;
		}
		base.Taken();
	}
	public override void ItemFree ()
	{
		if(Verify(transf.position))
		{
			m_honey_bucket = m_target.GetComponent<G61_HonetBucket>();
			if(m_honey_bucket.m_enabled == false)
			{
				m_state = EState.toBucket1;
				// The first leg goes to the bucket's upper point in 0.25 s; On_Target_Position
				// then starts the second leg.
				StartCoroutine(I_Item_Move_To_Target_Position(m_honey_bucket.m_Sota_Point_1.position, 0.25f, transf.rotation));
			}
			else
			{
				StartCoroutine("I_FollowToRespPoint_2");
				Scene_Manager.insta.m_current_manager.ItemFree();
			}
		}
		else
		{
			StartCoroutine("I_FollowToRespPoint_2");
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}
	private IEnumerator I_FollowToRespPoint_2()
	{
		if(a_ToResp != ESound.none)
		{
			SoundManager.insta.PlaySound(a_ToResp, this);
		}
		
		b_followed = true;
		EnableCollider(false);
		Vector3 _pos1 = transf.position;
		Vector3 _pos2 = m_Item_Point + new Vector3(0, 0, -1);
		// Travel time equals planar distance times f_follow_ToResp_speed. For example, distance 2
		// and speed 0.5 give 1 second.
		float _time = (((Vector2)_pos1 - (Vector2)_pos2).magnitude) * f_follow_ToResp_speed;
		for(float t = 0; t < 1; t += Time.deltaTime / _time)
		{
			transf.position = Vector3.Lerp(_pos1, _pos2, t);
			yield return null;
		}
		transf.position = m_Item_Point - new Vector3(0, 0, -1);
		
		_pos1 = m_Item_Point;
		_pos2 = m_Spawn_Point;
		// The final drop from the item point to the spawn point always takes 0.1 s.
		for(float t = 0; t < 1; t += Time.deltaTime / 0.1f)
		{
			transf.position = Vector3.Lerp(_pos1, _pos2, t);
			yield return null;
		}
		transf.position = _pos2;
		EnableCollider(true);
		On_Resp();
		b_followed = false;
	}
	public override void On_Target_Position ()
	{
		if(m_state == EState.toBucket1)
		{
			m_state = EState.toBucket2;
			transf.position = m_honey_bucket.m_Sota_Point_1.position;
			StartCoroutine(I_Item_Move_To_Target_Position
             (m_honey_bucket.m_Sota_Point_2.position, 0.25f, transf.rotation));
		}
		else if(m_state == EState.toBucket2)
		{
			transf.position = m_honey_bucket.m_Sota_Point_2.position;
			Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
			Scene_Manager.insta.m_current_manager.Complite("sota", false);
			m_honey_bucket.SotaInside(this);
		}
		// fromBucket is set only by WorkComplite, so this branch runs when the lift out of the
		// bucket ends.
		if(m_state == EState.fromBucket)
		{
			// Adds m_Offset's y and z to point 1. The empty state makes the later On_Resp report
			// JobComplite.
			transf.position = m_honey_bucket.m_Sota_Point_1.position + new Vector3(0, m_Offset.y, m_Offset.z);
			m_state = EState.empty;
			StartCoroutine("I_FollowToRespPoint_2");
		}
	}
	public override void On_Resp ()
	{
		base.On_Resp ();
		// A full comb can be picked up again. An empty comb ends the step instead.
		if(m_state == EState.full)
		{
			b_mayTaken = true;
		}
		else if(m_state == EState.empty)
		{
			Scene_Manager.insta.m_current_manager.JobComplite();
			Scene_Manager.insta.m_current_manager.Complite("sota", true);
		}
	}
	public override void Work (float value)
	{
		// value is the bucket's progress from 0 to 1. For example, 0.5 places the honey halfway
		// between the two points.
		m_Honey.localPosition = Vector3.Lerp(m_Honey_Point_1.localPosition, m_Honey_Point_2.localPosition, value);
	}
	public override void WorkComplite ()
	{
		SoundManager.insta.PlaySound(a_Work_Sound, this);
		m_Honey.gameObject.SetActive(false);
		m_state = EState.fromBucket;
		// Lifts the comb above point 1 by m_Offset.y over one second.
		StartCoroutine(I_Item_Move_To_Target_Position(m_honey_bucket.m_Sota_Point_1.position + new Vector3(0, m_Offset.y, 0), 1, transf.rotation));
	}
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(m_Resp_Point, 0.02f);
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(m_Resp_Point_2, 0.02f);

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(m_Spawn_Point, 0.02f);
	}

	public enum EState
	{
		full,
		toBucket1,
		toBucket2,
		fromBucket,
		empty
	}
}
