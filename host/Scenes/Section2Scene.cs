// Section 2's objects, as its scene would hold them (built on the shell's game roots).
using UnityEngine;

public static class Section2Scene
{
	public static void Build(ShellScene s)
	{
	}
}
