/// <summary>
/// Sound effects played through SoundManager. none must stay 0, the value of an unset field: it
/// means "no sound". s_None is mapped to no clip, so it is silent too.
/// </summary>
public enum ESound
{
	none = 0,
	s_None,
	s_FingerHelp,
	s_SideButton_Off,
	s_Magic_1,
	s_Magic_2_banan,
	s_Item_To_Resp,
	s_Item_OnScreen,
	s_Item_OffScreen,
	s_Think_Cloud,
	s_Pers_Trebble,
	Panel_On_Screen,
	Panel_Off_Screen,
}
