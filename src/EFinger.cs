/// <summary>
/// The kinds of help finger Fingers_Manager starts.
/// </summary>
public enum EFinger
{
	Touch,
	Slide,
	Figure,
}
