/*
 * Drives a draggable shovel that digs at pits. When the shovel is dropped over a matching Target,
 * ItemFree stores the pit and sends the shovel to the pit's m_Point_0. Each arrival calls
 * On_Target_Position, and e_State steers it from point 0 to point 2. At point 2, IDig touches the
 * pit and swings the blade, then sends the shovel back to point 0, where it is released. Dropped
 * anywhere else, the shovel returns like a normal item.
 */
using UnityEngine;
using System.Collections;

public class G64_Shovel : G_Following_Item {

    public Transform m_Dig_Point;
    EState e_State;
    G64_Pit m_Pit;
    public Transform m_Pivot_tr;
	Vector3 v_Pivot_def_pos;
	public Vector2 v_Pivot_Z_angle = new Vector2(0, -40);
	public Vector3 v_Pivot_Offset_Dig = new Vector3(0.15f, 0.05f, 0);
	public float f_RotateTime = 0.15f;


    #region THING

    public override void Init()
    {
        base.Init();
		// The rest pose is recorded once, so On_Screen can undo a pose left by an interrupted dig.
		v_Pivot_def_pos = m_Pivot_tr.localPosition;
    }

    public override void Init_AtStart()
    {
        base.Init_AtStart();
        transf.position = m_Spawn_Point;
    }

    public override void On_Screen()
    {
        base.On_Screen();

        m_Resp_Point = transf.position;
		m_Pivot_tr.localPosition = v_Pivot_def_pos;
        b_mayTaken = true;
        EnableCollider(true);
    }

    public override void Taken()
    {
        base.Taken();
        EnableCollider(false);
    }

    public override void ItemFree()
    {
        Helps_Off();

        if (Verify(m_Dig_Point.position))
        {
            m_Pit = m_target.GetComponent<G64_Pit>();

            // The first help object whose marker is this pit's target gets m_enabled false, and
            // the loop stops at that match.
            if(m_Help_Obj.Length > 0)
            {
                for (int i = 0; i < m_Help_Obj.Length; ++i)
                {
                    if (m_Help_Obj[i].m_Tarket_Marker == m_target)
                    {
                        m_Help_Obj[i].m_enabled = false;
                        break;
                    }
                }
            }
            
            e_State = EState.toPoint_0;
            StartCoroutine(I_Item_Move_To_Target_Position(m_Pit.m_Point_0.position, 0.25f, transf.rotation));
        }
        else
        {
			Helps_Off();

            base.ItemFree();
            Scene_Manager.insta.m_current_manager.ItemFree();
        }
        
    }

    public override void On_Target_Position()
    {
        if(e_State == EState.toPoint_0)
        {
            // Each arrival snaps to the exact point, so the next leg starts from the point itself.
            transf.position = m_Pit.m_Point_0.position;
            e_State = EState.Point_02;
            StartCoroutine(I_Item_Move_To_Target_Position(m_Pit.m_Point_2.position, 0.25f, transf.rotation));
        }
        else if (e_State == EState.Point_02)
        {
            transf.position = m_Pit.m_Point_2.position;
            StartCoroutine("IDig");
        }
        else if (e_State == EState.Point_20)
        {
            // The return keeps the x and y of point 0 but takes the z of the rest point, which
            // restores the shovel's resting depth.
            transf.position = new Vector3(m_Pit.m_Point_0.position.x, m_Pit.m_Point_0.position.y, m_Resp_Point.z);
            base.ItemFree();
        }
        
    }

    public override void On_Resp()
    {
        base.On_Resp();
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {
            
        }
        else
        {
            b_mayTaken = true;
        }
    }

    #endregion

    IEnumerator IDig()
    {
        // Touching the pit starts its dirt slide, which runs alongside the swing and reports the
        // job on its own.
        m_Pit.Touched();
        SoundManager.insta.PlaySound(a_Work_Sound, this);
        
        Quaternion rot1 = Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.x));
		Quaternion rot2 = rot1 * Quaternion.Euler(new Vector3(0, 0, v_Pivot_Z_angle.y));

        // The blade moves by v_Pivot_Offset_Dig in local space and turns from v_Pivot_Z_angle.x to
        // x plus y about Z, which is 0 to -40 by default, over f_RotateTime seconds. It then goes
        // back the same way.
        Vector3 _pos1 = m_Pivot_tr.localPosition;
        Vector3 _pos2 = _pos1 + v_Pivot_Offset_Dig;

        float _f_t = 0;
        while (_f_t < 1f)
        {
            m_Pivot_tr.localPosition = Vector3.Lerp(_pos1, _pos2, _f_t);
            m_Pivot_tr.rotation = Quaternion.Lerp(rot1, rot2, _f_t);

            yield return 0;
            _f_t += Time.deltaTime / f_RotateTime;
        }
        m_Pivot_tr.localPosition = _pos2;
        m_Pivot_tr.rotation = rot2;

        _f_t = 0;
        while (_f_t < 1f)
        {
            m_Pivot_tr.localPosition = Vector3.Lerp(_pos2, _pos1, _f_t);
            m_Pivot_tr.rotation = Quaternion.Lerp(rot2, rot1, _f_t);

            yield return 0;
            _f_t += Time.deltaTime / f_RotateTime;
        }
        m_Pivot_tr.localPosition = _pos1;

        m_Pivot_tr.rotation = rot1;
		
		// Setting Point_20 before the move makes the next arrival release the shovel.
		e_State = EState.Point_20;
        StartCoroutine(I_Item_Move_To_Target_Position(m_Pit.m_Point_0.position, 0.25f, transf.rotation));
    }

    /// <summary>
    /// Stages of the trip to a pit. none is e_State's default until the first drop over a pit.
    /// </summary>
    public enum EState
    {
        none = 0,
        toPoint_0 = 1,
        Point_02 = 2,
        Point_20 = 3
    }

}
