/*
 * Holds references to a cow and a bidon point, with no behaviour.
 */
using UnityEngine;

public class G51_Vimya : MonoBehaviour
{
    public G51_Cow m_Cow;
    public Transform m_BidonPoint;
}
