/// <summary>
/// Names of the frame animations of SpriteObjAnimation; none plays nothing.
/// </summary>
public enum EAnim
{
	none,
	idle,
	tap,
}
