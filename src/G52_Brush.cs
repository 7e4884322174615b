/*
 * Lets the player paint a grid-tracked area with a held brush, the same way the trowel does but
 * with no plaster supply and no path. On_Screen makes the brush takeable where it stands. Taken
 * and ItemFree switch painting and a looping sound on and off. While it is held, LateUpdate marks
 * the cells under the brush point over the target collider and reports the job once enough cells
 * are covered. On_Resp keeps the brush takeable until the manager's counter reaches
 * i_Need_Jobs_Counter. Init must run before Init_AtStart resets the grid.
 */
using UnityEngine;

public class G52_Brush : G_Following_Item
{
    public Transform m_Brush_point;
    public ParticleSystem m_Brush_PS;
    private Vector3 v_Brush_point;

    public BoxCollider2D m_Target_collider;
    /// <summary>
    /// Holds the left, top, right and bottom edges in the x, y, width and height slots, not a real
    /// width and height.
    /// </summary>
    private Rect m_Collider_borders;
    public int i_cell_step = 20;
    private bool[,] m_Cells;
    /// <summary>
    /// Starts at i_cell_step squared and drops by one for each newly painted cell.
    /// </summary>
    private int m_cells_free;
    private int i_target_cells;
    private float cell_x_offset;
    private float cell_y_offset;
    /// <summary>
    /// Painting gate: set in On_Screen and cleared at reset and once the target is reached.
    /// </summary>
    private bool b_work;

    /// <summary>
    /// Share of cells allowed to stay free: 20 steps give 400 cells and a target of 240, so the job
    /// completes after 160 new cells.
    /// </summary>
    public float i_target_percent = 0.6f;

    public override void Init()
    {
        base.Init();
        //
        v_Brush_point = m_Brush_point.localPosition;
        m_Cells = new bool[i_cell_step, i_cell_step];
        i_target_cells = Mathf.RoundToInt(i_cell_step * i_cell_step * i_target_percent);
        //
        float _error = 0.1f;
        // Half-extents divided by 2.1 pull the area slightly inside the collider: a 4.2-wide box
        // at x 0 gives edges at -2 and 2.
        m_Collider_borders = new Rect(m_Target_collider.transform.position.x - m_Target_collider.size.x / (2f + _error), m_Target_collider.transform.position.y + m_Target_collider.size.y / (2f + _error), m_Target_collider.transform.position.x + m_Target_collider.size.x / (2f + _error), m_Target_collider.transform.position.y - m_Target_collider.size.y / (2f + _error));
        // For that 4-wide area over 20 steps each cell is 0.2 wide.
        cell_x_offset = (m_Collider_borders.width - m_Collider_borders.x) / i_cell_step;
        cell_y_offset = (m_Collider_borders.y - m_Collider_borders.height) / i_cell_step;
    }


    public override void Init_AtStart()
    {
        m_Brush_point.localPosition = v_Brush_point;
        for (int i = 0; i < i_cell_step; i++)
        {
            for (int j = 0; j < i_cell_step; j++)
            {
                m_Cells[i, j] = false;
            }
        }
        m_cells_free = i_cell_step * i_cell_step;
        m_Brush_PS.Clear();
        //
        transf.position = m_Spawn_Point;
        b_work = false;
        //
        Obj.SetActive(false);
    }

    public override void On_Screen()
    {
        base.On_Screen();
        m_Resp_Point = transf.position;
        b_mayTaken = true;
        //
        b_work = true;
        // Painting stays off until Taken.
        m_enabled = false;
        EnableCollider(true);
    }

    public override void Taken()
    {
        base.Taken();
        m_enabled = true;
        //
        SoundManager.insta.PlaySoundLoop(a_Work_Sound);
    }

    public override void ItemFree()
    {
        base.ItemFree();
        m_enabled = false;
        //
        SoundManager.insta.StopSoundLoop();
    }

    private void LateUpdate()
    {
        if (b_work)
        {
            if (m_enabled)
            {
                if (VerifyPoint(m_Brush_point.position))
                {
                    // Nearest cell from the left and bottom edges, clamped into range. With left
                    // at -2 and a 0.2 cell, x = -1.5 gives 2.5, which Mathf.RoundToInt rounds to
                    // the even 2.
                    int cell_x = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.x - m_Collider_borders.x) / cell_x_offset), 0, i_cell_step - 1);
                    int cell_y = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.y - m_Collider_borders.height) / cell_y_offset), 0, i_cell_step - 1);
                    // Each cell counts only once, so repainting a spot does not advance the job.
                    if (!m_Cells[cell_x, cell_y])
                    {
                        m_Cells[cell_x, cell_y] = true;
                        //
                        m_Brush_PS.transform.position = m_Brush_point.position;
                        m_Brush_PS.Emit(1);
                        m_cells_free--;
                        //
                        if(m_cells_free <= i_target_cells)
                        {
                            // Once the job is reported, later strokes count nothing.
                            b_work = false;
                            Scene_Manager.insta.m_current_manager.JobComplite();
                        }
                    }
                }
            }
        }
    }

    private bool VerifyPoint(Vector3 _ver_Point)
    {
        bool _ver = false;
        // A zero-direction raycast probes only the point; the returned hit must be the target
        // collider.
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, m_RayMask);
        if (hitInfo && hitInfo.collider == m_Target_collider)
        {
            _ver = true;
        }

        return _ver;
    }

    public override void On_Resp()
    {
        base.On_Resp();
        // After the final job the brush stays untakeable when it returns.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter != i_Need_Jobs_Counter)
        {
            b_mayTaken = true;
        }
    }

    public void FillAll()
    {
        // Marks every free cell and emits a particle at its grid point so the area looks fully
        // covered; m_cells_free is left unchanged.
        for (int i = 0; i < i_cell_step; i++)
        {
            for (int j = 0; j < i_cell_step; j++)
            {
                if (!m_Cells[i, j])
                {
                    float _x = m_Collider_borders.x + cell_x_offset * i;
                    float _y = m_Collider_borders.height + cell_y_offset * j;
                    m_Brush_PS.transform.position = new Vector3(_x, _y, m_Brush_point.position.z);
                    m_Brush_PS.Emit(1);
                    //
                    m_Cells[i, j] = true;
                }
            }
        }
    }

    /// <summary>
    /// Drawn even when the object is not selected, and only the still-free cells get a sphere.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.color = Color.yellow;
        Vector3 offset = new Vector3(0, 0, 10);
        Vector3 p1 = (new Vector3(m_Collider_borders.x, m_Collider_borders.y, this.transform.position.z) + offset);
        Vector3 p2 = (new Vector3(m_Collider_borders.width, m_Collider_borders.y, this.transform.position.z) + offset);
        Gizmos.DrawLine(p1, p2);
        Vector3 p3 = (new Vector3(m_Collider_borders.width, m_Collider_borders.height, transform.position.z) + offset);
        Gizmos.DrawLine(p2, p3);
        Vector3 p4 = (new Vector3(m_Collider_borders.x, m_Collider_borders.height, transform.position.z) + offset);
        Gizmos.DrawLine(p3, p4);
        Gizmos.DrawLine(p4, p1);
        //
        for (int i = 0; i < i_cell_step; i++)
        {
            for (int j = 0; j < i_cell_step; j++)
            {
                if(m_Cells != null)
                {
                    float _x = m_Collider_borders.x + cell_x_offset * i;
                    float _y = m_Collider_borders.height + cell_y_offset * j;
                    //
                    if (!m_Cells[i, j])
                    {
                        Gizmos.DrawWireSphere(new Vector3(_x, _y, m_Brush_point.position.z), 0.025f);
                    }
                }
            }
        }
    }

}
