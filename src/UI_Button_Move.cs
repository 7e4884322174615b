using UnityEngine;
using System.Collections;

/// <summary>
/// HUD button that slides between its on-screen spot and an off-screen spot m_Offset away from it.
/// </summary>
public class UI_Button_Move : GameObj_Base
{
	/// <summary>
	/// x is the time to slide in, y the time to slide out, in seconds.
	/// </summary>
	public Vector2 f_MoveTime = new Vector2(0.3f, 0.3f);

	private Vector3 v_startPos;
	private Vector3 v_onPos;

	public override void Init()
	{
		base.Init();
		v_startPos = transf.localPosition;
		v_onPos = v_startPos;
	}

	public override void Init_AtStart()
	{
		StopAllCoroutines();
		transf.localPosition = v_onPos + m_Offset;
	}

	/// <summary>
	/// Moves the on-screen spot to the scene position plus _offset.
	/// </summary>
	public void NewOffset(Vector3 _offset)
	{
		v_onPos = v_startPos + _offset;
	}

	public void GetOn()
	{
		Obj.SetActive(true);
		Move(v_onPos, f_MoveTime.x);
	}

	public void GetAway()
	{
		Move(v_onPos + m_Offset, f_MoveTime.y);
	}

	private void Move(Vector3 _to, float _time)
	{
		StopAllCoroutines();
		if (Obj.activeInHierarchy) StartCoroutine(IMove(_to, _time));
		else transf.localPosition = _to;
	}

	IEnumerator IMove(Vector3 _to, float _time)
	{
		Vector3 _from = transf.localPosition;
		for (float t = 0f; t < 1f; t += Time.deltaTime / _time)
		{
			transf.localPosition = Vector3.Lerp(_from, _to, t);
			yield return null;
		}
		transf.localPosition = _to;
	}
}
