/*
 * Tags a collider with the ETarget kind that G_Following_Item.Verify compares.
 */
using UnityEngine;

public class scr_Target_Marker : MonoBehaviour {
	public ETarget e_Target;
}
