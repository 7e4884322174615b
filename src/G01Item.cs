using UnityEngine;

/// <summary>
/// Inspector entry for one following item and its move timing.
/// </summary>
[System.Serializable]
public class G01Item
{
	[HideInInspector] public string _name;
	public G_Following_Item _item;
	public float f_preDelay; // для какого продолжительность перехода
	/// <summary>
	/// The x, y and z parts are the times for vertical, horizontal and diagonal moves.
	/// </summary>
	public Vector3 _moveTimes; // скорость движения по вертикали, горизонтали, по обоим осям (таким образом для Диагонального движения)
	public float _z_Offset;
}
