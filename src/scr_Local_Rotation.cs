using UnityEngine;

/// <summary>
/// Spins its object about z at f_Speed degrees per second while switched on, counterclockwise (as a
/// ball rolling left turns).
/// </summary>
public class scr_Local_Rotation : MonoBehaviour
{
	public float f_Speed = 180f;

	private bool b_on;

	public void Rotation(bool _on)
	{
		b_on = _on;
	}

	void LateUpdate()
	{
		if (b_on)
			transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, f_Speed * Time.deltaTime);
	}
}
