using UnityEngine;

/// <summary>
/// Holds no members and is not used by the code shown here.
/// </summary>
public class my_Classes 
{
	
}
