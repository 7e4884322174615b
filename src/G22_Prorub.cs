/*
 * Holds the two transforms that G22_Vedro moves between at this target.
 */
using UnityEngine;

public class G22_Prorub : MonoBehaviour {
	public Transform m_Point_0;
	public Transform m_Point_2;
}
