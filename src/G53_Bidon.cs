/*
 * A can that is dragged into a G53_Box. A verified drop on a box that is not m_enabled sends it
 * first to the box's m_Point0, then to a random free slot from GetPoint2. There it is parented to
 * the box, locked and counted as a job. Any other drop returns it. i_busket_point tracks the leg:
 * -1 idle, 0 heading to m_Point0, 1 heading to the slot.
 */
using UnityEngine;

public class G53_Bidon : G_Following_Item 
{
	private Vector3 v_def_scale;
	private G53_Box m_Busket;
	private int i_busket_point = -1;
	private Vector3 v_busket_point;

	public override void Init ()
	{
		base.Init ();

		m_Resp_Point = transf.position;

		// Only the first child's scale is saved and restored, not the root's.
		v_def_scale = transf.GetChild(0).localScale;
	}

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();

		transf.GetChild(0).localScale = v_def_scale;
		transf.position = m_Resp_Point;
		// Undoes the parenting to the box that happens when a can is placed.
		transf.SetParent(m_parent);
		b_mayTaken = true;
		i_busket_point = -1;
		EnableCollider(true);
	}

	public override void Taken ()
	{
		base.Taken ();

		// The manager gets the grab position shifted by m_Offset.
		Scene_Manager.insta.m_current_manager.SetPosition(transf.position + m_Offset);
		Scene_Manager.insta.m_current_manager.ItemTaken();
	}

	public override void On_Resp ()
	{
		base.On_Resp ();		
		b_mayTaken = true;
		i_busket_point = -1;
		Scene_Manager.insta.m_current_manager.SetPosition(transf.position + m_Offset);
	}

	public override void ItemFree()
	{

		if(Verify(transf.position))
		{
			m_Busket = m_target.GetComponent< G53_Box >();

			if(!m_Busket.m_enabled)
			{
				i_busket_point = 0;
				
				StartCoroutine( I_Item_Move_To_Target_Position(m_Busket.m_Point0.position, 0.25f, transf.rotation ) );
			}
			else
			{
				base.ItemFree();
				Scene_Manager.insta.m_current_manager.ItemFree();
			}
		}
		else
		{
			base.ItemFree();
			Scene_Manager.insta.m_current_manager.ItemFree();
		}
	}

	public override void On_Target_Position ()
	{
		if(i_busket_point == 0)
		{
			i_busket_point = 1;
			// Snaps to the exact point before asking for a slot, since each GetPoint2 call uses
			// one slot up.
			transf.position = m_Busket.m_Point0.position;
			v_busket_point = m_Busket.GetPoint2();

			StartCoroutine( I_Item_Move_To_Target_Position( v_busket_point, 0.25f, transf.rotation ) );
		}
		else if(i_busket_point == 1)
		{
			i_busket_point = -1;
			// Locked here; only Init_AtStart or On_Resp makes it takeable again.
			b_mayTaken = false;
			transf.position = v_busket_point;
			transf.SetParent(m_Busket.transf);
			Scene_Manager.insta.ItemPlaced(transf.position, ESound.s_Magic_1);
			Scene_Manager.insta.m_current_manager.JobComplite();
		}
	}
}
