/*
 * Holds the point that bees aim for and a roof that a gesture slides open. Init_AtStart puts the
 * roof at its closed pose and blocks gestures. OnGesture releases the hive from the follow
 * controller, disables its collider and starts the slide, which reports JobComplite only after the
 * roof reaches its end pose.
 */
using UnityEngine;
using System.Collections;

public class G61_Hive : G_Following_Item
{
	public Transform m_Bee_point;
	public TimeScale m_TimeScale;
	public SinColorBlinkers m_Blinker;
	public Transform m_Rooth;
	public Transform m_rooth_point_1;
	public Transform m_rooth_point_2;
	public float f_RoothTime = 1;

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		b_OnGesture = false;
		m_Rooth.position = m_rooth_point_1.position;
		m_Rooth.rotation = m_rooth_point_1.rotation;
	}
	public IEnumerator IRoothSlide(bool _open)
	{
		Vector3 pos1 = _open ? m_rooth_point_1.position : m_rooth_point_2.position;
		Vector3 pos2 = _open ? m_rooth_point_2.position : m_rooth_point_1.position;
		Quaternion rot1 = _open ? m_rooth_point_1.rotation : m_rooth_point_2.rotation;
		Quaternion rot2 = _open ? m_rooth_point_2.rotation : m_rooth_point_1.rotation;
		// t grows by deltaTime / f_RoothTime, so the slide lasts about f_RoothTime seconds. With
		// the default 1 and 60 fps it takes about 60 frames.
		for(float t = 0; t < 1; t += Time.deltaTime / f_RoothTime)
		{
			m_Rooth.position = Vector3.Lerp(pos1, pos2, t);
			m_Rooth.rotation = Quaternion.Lerp(rot1, rot2, t);
			yield return null;
		}
		// The loop exits before t reaches 1, so the roof is snapped to the exact end pose.
		m_Rooth.position = pos2;
		m_Rooth.rotation = rot2;
		Scene_Manager.insta.m_current_manager.JobComplite();
	}
	public override void OnGesture (CGesture gesture)
	{
		b_OnGesture = false;
		SoundManager.insta.PlaySound(a_Work_Sound, this);
		Scene_Manager.insta.m_itemController.m_follow_Item = null;
		EnableCollider(false);
		StartCoroutine(IRoothSlide(true));
	}
}
