/*
 * Holds an inspector-set array of transforms, m_points, and has no behaviour of its own.
 */
using UnityEngine;

public class G42_Kontur : MonoBehaviour 
{
	public Transform[] m_points;
}
