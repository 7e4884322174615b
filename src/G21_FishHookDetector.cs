using UnityEngine;

/// <summary>
/// Trigger on the hook tip that reports one catch or miss per cast.
/// </summary>
public class G21_FishHookDetector : GameObj_Base 
{
	public Collider2D m_collider;
	public G21_Pinguin m_pinguin;

	public override void Init_AtStart()
	{
		m_enabled = false;
	}
	public override void Spawn()
	{
		m_enabled = true;
	}
	void OnTriggerEnter2D(Collider2D col) 
	{
		if(col.CompareTag("Target") && m_enabled) 
		{
			// Only fish at or below the hook count, so a fish the hook has already passed below is
			// ignored.
			if(col.transform.position.y <= transf.position.y) 
			{
				m_enabled = false;
				m_pinguin.Catch(col.GetComponent<G21_Fish>());
			}
		}
		// The "Finish" collider ends a cast that found no fish.
		if(col.CompareTag("Finish") && m_enabled) 
		{
			m_enabled = false;
			m_pinguin.FailCatch();
		}
	}
}
