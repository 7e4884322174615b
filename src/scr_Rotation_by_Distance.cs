using UnityEngine;

/// <summary>
/// Rolls its object: while on, its z rotation follows how far it is in x from f_Zero_X_pos, as a
/// ball of radius f_Radius would turn.
/// </summary>
public class scr_Rotation_by_Distance : MonoBehaviour
{
	public float f_Zero_X_pos;
	public float f_Radius = 0.5f;

	private bool b_on;

	public void Rotation(bool _on)
	{
		b_on = _on;
	}

	void LateUpdate()
	{
		if (b_on)
			transform.rotation = Quaternion.Euler(0f, 0f, -(transform.position.x - f_Zero_X_pos) / f_Radius * Mathf.Rad2Deg);
	}
}
