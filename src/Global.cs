/*
 * Static fields any script can read or set; they start with the values given here.
 */
using UnityEngine;

public static class Global 
{
	public static bool b_ChooseMenu_HelpFinger = false;
	
	public static string str_Purchase = "str_purchse";
	public static bool g_Game_Purchased = true;
	
	public static string str_TimeScale = "time_scale";

	public static float f_Choose_X_last = 2.0f;
}
