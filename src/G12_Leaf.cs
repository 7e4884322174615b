/*
 * Handles a leaf that sways in place and falls away when completed. Init records its local pose.
 * Init_AtStart puts it back under m_parent with that pose and restarts the SinRotate sway, and
 * Complite stops the sway and runs IFallDown.
 */
using UnityEngine;
using System.Collections;

public class G12_Leaf : GameObj_Base {
	public SinRotate m_SinRotate;
	Vector3 v_Resp_Pos;
	Vector3 v_Resp_Rot;
	Vector3 v_Resp_Scale;

	public Vector2 v_Fall_Z_Angle;
	public float f_Fall_Time = 1f;
	public AudioClip a_Fall_sound;

	public override void Init ()
	{
		base.Init ();
		v_Resp_Pos = transf.localPosition;
		v_Resp_Rot = transf.localRotation.eulerAngles;
		v_Resp_Scale = transf.localScale;
	}

	public override void Init_AtStart ()
	{
		transf.SetParent (m_parent);
		transf.localPosition = v_Resp_Pos;
		transf.localRotation = Quaternion.Euler(v_Resp_Rot);
		transf.localScale = v_Resp_Scale;
		if (m_SinRotate != null)
			m_SinRotate.enabled = true;
	}

	public override void Complite ()
	{
		if (m_SinRotate != null)
			m_SinRotate.enabled = false;
		StartCoroutine ("IFallDown");
	}

	/// <summary>
	/// Reparents to the parent of m_parent, keeping the world pose, then over f_Fall_Time moves by
	/// the x and y of m_Offset and turns by a random z angle from v_Fall_Z_Angle; e.g. a 60 degree
	/// draw is 30 degrees at mid-fall. Scale becomes one at the end, and Init_AtStart restores the
	/// cached scale.
	/// </summary>
	IEnumerator IFallDown(){
		SoundManager.insta.PlaySound (a_Fall_sound, this);
		transf.SetParent (m_parent.parent);
		// Depth shifts by m_Offset.z before the fall begins.
		Vector3 pos1 = new Vector3(transf.position.x, transf.position.y, transf.position.z + m_Offset.z);
		// The fall keeps the depth set above.
		Vector3 pos2 = pos1 + new Vector3(m_Offset.x, m_Offset.y, 0f);
		Quaternion rot1 = transf.rotation;
		float _z_angle = Random.Range(v_Fall_Z_Angle.x, v_Fall_Z_Angle.y); 
		for(float t = 0f; t < 1f; t += Time.deltaTime/f_Fall_Time){
			transf.position = Vector3.Lerp(pos1, pos2, t);
			transf.rotation = rot1 * Quaternion.Euler(new Vector3(0, 0, _z_angle * t));
			yield return null;
		}
		transf.position = pos2;
		transf.rotation = rot1 * Quaternion.Euler(new Vector3(0, 0, _z_angle));
		transf.localScale = Vector3.one;
	}
}
