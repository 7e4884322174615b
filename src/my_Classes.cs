using UnityEngine;

/// <summary>
/// Holds no members; no script uses it.
/// </summary>
public class my_Classes 
{
	
}
