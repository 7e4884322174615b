using UnityEngine;

/// <summary>
/// Basket on the monkey: holds at most one banana and the two points it is tweened to.
/// </summary>
public class g_11_Busket : GameObj_Base
{
    public g_11_Monkey m_Monkey;
    public Transform m_Point_0;
    public Transform m_Point_In;

	[HideInInspector] public g_11_Banan m_Banan; // может хранить один банан, в стак не добавлять и не удалять. При коллинге банана.

    public override void Init()
    {
        base.Init();
        m_Banan = null;
    }

    public override void Init_AtStart()
    {
        m_Banan = null;
    }
}
