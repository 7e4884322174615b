/*
 * Cutting line: Spawn starts its TimeScale, and Complite passes completion on to m_CompliteObj and
 * hides the line.
 */
using UnityEngine;
//make a line of action
public class G12_Line : GameObj_Base {
	public TimeScale m_TimeScale;
	public Transform m_Point_0;
	public Transform m_Point_2;

	public GameObj_Base m_CompliteObj;

	public override void Spawn ()
	{
		m_TimeScale.StartScale ();
	}

	public override void Complite ()
	{
		m_CompliteObj.Complite ();
		Obj.SetActive (false);
	}
}
