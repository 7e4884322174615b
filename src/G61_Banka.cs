/*
 * A jar with several visual stages in m_Bankas, only the one at i_counter shown. Moving on screen
 * resets it to the first stage, and BankaNext advances one, so past the last stage none is shown.
 */
using UnityEngine;

public class G61_Banka : G_Following_Item 
{
	public GameObject [] m_Bankas;
	private int i_counter;

	public override void Init()
	{
		base.Init();

		// The respawn point keeps the height and depth but sits at x zero.
		m_Resp_Point = new Vector3(0f, transf.position.y, transf.position.z);
	}

	public override void Init_AtStart ()
	{
		transf.position = m_Spawn_Point;
		i_counter = 0;
		Obj.SetActive(false);
	}

	void SetBanka()
	{
		for(int i=0; i<m_Bankas.Length; i++)
		{
			m_Bankas[i].SetActive(i == i_counter? true : false);
		}
	}

	public override void Item_Move_On_Screen()
	{
		i_counter = 0;
		SetBanka();
		base.Item_Move_On_Screen();
	}

	public void BankaNext()
	{
		i_counter++;
		SetBanka();
	}
}
