using UnityEngine;

/// <summary>
/// Panel button hit by InputRaycast; its number goes to the current game's manager.
/// </summary>
public class UI_Panel_Button : MonoBehaviour
{
	public int i_Number;

	public void ButtonPressed()
	{
		Scene_Manager.insta.m_current_manager.Panel_Button_Pressed(i_Number);
	}
}
