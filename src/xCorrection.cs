using UnityEngine;

/// <summary>
/// Keeps an edge object at the screen edge: scene x positions are laid out for a 16:9 screen, and
/// are scaled by the real aspect before any other object reads them.
/// </summary>
public class xCorrection : MonoBehaviour
{
	public const float f_DesignAspect = 1.77875f;

	public void Init()
	{
		float k = ((float)Screen.width / (float)Screen.height) / f_DesignAspect;
		transform.position = new Vector3(transform.position.x * k, transform.position.y, transform.position.z);
	}
}
