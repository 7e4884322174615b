/// <summary>
/// Music tracks: one for the menu, one for the section chooser and one per section.
/// </summary>
public enum EMusic
{
	none,
	mainMenu,
	choose,
	game1,
	game2,
	game3,
	game4,
	game5,
	game6,
}
