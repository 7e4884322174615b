/// <summary>
/// Kinds of drop target: an item is accepted only by a marker of the kind it needs.
/// </summary>
public enum ETarget
{
	t1,
	t2,
	t3,
	t4,
	t5,
	t6,
	t7,
	t8,
}
