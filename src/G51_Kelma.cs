/*
 * Drives a plastering trowel that walks a path of transforms, picks up plaster at a cement point
 * and paints a grid-tracked area while the player holds it. On_Screen and ItemFree send it along a
 * path through CalculatePoint and the Mover coroutine. Each arrival is checked for the cement
 * point, which refills the plaster sprite. At the end of the path the trowel either becomes
 * takeable again or, once the final job has started the exit path, reports completion to the
 * manager. While it is held, LateUpdate marks the cells under the brush point, fades the plaster
 * for each new cell and reports the job once enough cells are covered. Init must run before
 * Init_AtStart, which resets the grid for every play.
 */
using UnityEngine;
using System.Collections;

public class G51_Kelma : G_Following_Item
{
    public Transform m_Brush_point;
    public ParticleSystem m_Brush_PS;
    /// <summary>
    /// Local brush-point position captured in Init and restored by Init_AtStart.
    /// </summary>
    private Vector3 v_Brush_point;

    public SpriteRenderer m_BrushRender;

    public BoxCollider2D m_Target_collider;
    /// <summary>
    /// Not a normal Rect: x, y, width and height hold the left, top, right and bottom edges of the
    /// paint area, and LateUpdate, FillAll and the gizmos all read them that way.
    /// </summary>
    private Rect m_Collider_borders;
    public int i_cell_step = 20;
    /// <summary>
    /// One flag per cell, true once painted, indexed [x, y] with y counting up from the bottom
    /// edge.
    /// </summary>
    private bool[,] m_Cells;
    /// <summary>
    /// Starts at i_cell_step squared and drops by one for each newly painted cell.
    /// </summary>
    private int m_cells_free;
    private int i_target_cells;
    private float cell_x_offset;
    private float cell_y_offset;
    /// <summary>
    /// Painting gate for LateUpdate: set in On_Screen, cleared on reset and when the target is
    /// reached, so strokes after the job count nothing.
    /// </summary>
    private bool b_work;

    /// <summary>
    /// Used as the share of cells that may still be free when the job is reported, not the share
    /// that must be painted; see the count in Init.
    /// </summary>
    public float i_target_percent = 0.6f;

    public Transform m_Bucket;
    private Vector3 v_Bucket_def_pos;

    public Transform m_Bucket_parent;
    private Transform[] m_points0;
    /// <summary>
    /// Work path: its last point is where the trowel becomes takeable, and it passes m_Cement_point
    /// for refills.
    /// </summary>
    public Transform[] m_points1;
    /// <summary>
    /// Exit path used after the final job; reaching its end reports completion.
    /// </summary>
    public Transform[] m_points2;
    public Transform m_Cement_point;

    /// <summary>
    /// Seconds per world unit, so longer legs take proportionally longer.
    /// </summary>
    public float t_TimeMove = 0.25f;

    /// <summary>
    /// Index of the point being headed for; point1 and point2tr are the current leg's start and
    /// end.
    /// </summary>
    private int _pointNum;
    private Vector3 point1;
    private Transform point2tr;

    public SpriteRenderer m_shtukaturka;
    private Color m_shtuk_color;
    public float f_shtuk_downColorSpeed = 0.05f;

    /// <summary>
    /// Set when the exit path starts; it blocks plaster refills and makes the path end report
    /// completion.
    /// </summary>
    private bool m_end;

    public override void Init()
    {
        base.Init();
        //
        v_Brush_point = m_Brush_point.localPosition;
        m_Cells = new bool[i_cell_step, i_cell_step];
        // With 20 steps there are 400 cells and the target is round(400 × 0.6) = 240 free cells,
        // so the job completes after 160 new cells.
        i_target_cells = Mathf.RoundToInt(i_cell_step * i_cell_step * i_target_percent);
        //
        float _error = 0.1f;
        // Half-extents are divided by 2.1 instead of 2 to pull the area slightly inside the
        // collider: a 2.1-wide box centred at x 0 gives edges at -1 and 1. Only the collider
        // transform's position and the collider's size are used.
        m_Collider_borders = new Rect(m_Target_collider.transform.position.x - m_Target_collider.size.x / (2f + _error), m_Target_collider.transform.position.y + m_Target_collider.size.y / (2f + _error), m_Target_collider.transform.position.x + m_Target_collider.size.x / (2f + _error), m_Target_collider.transform.position.y - m_Target_collider.size.y / (2f + _error));
        // For that 2-wide area over 20 steps each cell is 0.1. The y size is top minus bottom, so
        // both offsets come out positive.
        cell_x_offset = (m_Collider_borders.width - m_Collider_borders.x) / i_cell_step;
        cell_y_offset = (m_Collider_borders.y - m_Collider_borders.height) / i_cell_step;
        //
        m_shtukaturka.gameObject.SetActive(false);
        // The sprite's colour is kept so that refills only reset its alpha.
        m_shtuk_color = m_shtukaturka.color;
        //
        v_Bucket_def_pos = m_Bucket.localPosition;
    }


    public override void Init_AtStart()
    {
        // Stops any path or bucket movement from a previous run before positions are reset.
        StopAllCoroutines();
        //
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
        m_shtukaturka.gameObject.SetActive(false);
        //
        transf.position = m_Spawn_Point;
        b_work = false;
        m_end = false;
        //
        m_Bucket.SetParent(transf);
        m_Bucket.localPosition = v_Bucket_def_pos;
        m_Bucket.localScale = Vector3.one;
        //
        m_BrushRender.sortingOrder = 2;
        m_shtukaturka.sortingOrder = 3;
        //
        Obj.SetActive(false);
    }

    public override void On_Screen()
    {
        base.On_Screen();
        m_Resp_Point = transf.position;
        // Not takeable until the first path ends in CalculatePoint.
        b_mayTaken = false;
        //
        b_work = true;
        m_enabled = false;
        // The bucket is detached so it stays put while the trowel walks its path.
        m_Bucket.SetParent(m_Bucket_parent);
        //
        StartMove(m_points1);
    }

    public void StartMove(Transform[] _tr)
    {
        m_points0 = _tr;
        // The collider stays off during movement; the end of a work path turns it back on.
        EnableCollider(false);
        _pointNum = 0;
        CalculatePoint();
    }

    private void CalculatePoint()
    {
        // The leg starts at the point just reached, which is the index before the increment below.
        point1 = m_points0[_pointNum].position;
        // Having reached the second point, the draw order raised in Taken is lowered again.
        if (_pointNum == 1)
        {
            m_BrushRender.sortingOrder = 2;
            m_shtukaturka.sortingOrder = 3;
        }
        //
        _pointNum++;
        if (_pointNum < m_points0.Length)
        {
            point2tr = m_points0[_pointNum];
            // Mover calls back into CalculatePoint on arrival, so the path runs leg by leg until
            // the last index.
            StartCoroutine(Mover());
        }
        else
        {
            transf.localScale = Vector3.one;
            if (m_end)
            {
                // Parented to the trowel, the bucket leaves together with it.
                m_Bucket.SetParent(transf); // Hide
                Scene_Manager.insta.m_current_manager.Complite("kelma", true);
            }
            else
            {
                EnableCollider(true);
                b_mayTaken = true;
            }

        }
    }

    IEnumerator Mover()
    {
        // Leg length times t_TimeMove: a 2-unit leg at 0.25 takes 0.5 s. A zero-length leg gives
        // an infinite step and ends after one frame.
        float _time = (point1 - point2tr.position).magnitude * t_TimeMove;
        for (float t = 0f; t < 1f; t += (Time.deltaTime / _time))
        {
            transf.position = Vector3.Lerp(point1, point2tr.position, t);
            yield return null;
        }
        // Snaps to the exact end, because the last lerp step stops short of t = 1.
        transf.position = point2tr.position;
        //
        VerifyPoint();
        //
        CalculatePoint();
    }

    private void VerifyPoint()
    {
        if (!m_end && m_points0[_pointNum] == m_Cement_point)
        {
            SoundManager.insta.PlaySound(a_Work_Sound, this);
            // Full alpha is a fresh load, which LateUpdate then fades cell by cell.
            m_shtuk_color.a = 1f;
            m_shtukaturka.color = m_shtuk_color;
            m_shtukaturka.gameObject.SetActive(true);
        }
    }

    public override void Taken()
    {
        base.Taken();
        //
        EnableCollider(false);
        m_enabled = true;
        //
        SoundManager.insta.PlaySoundLoop(a_Work_Sound_2);
        // Brush and plaster are drawn above the scene while the trowel is held; CalculatePoint
        // restores orders 2 and 3 on the way back.
        m_BrushRender.sortingOrder = 4;
        m_shtukaturka.sortingOrder = 5;
        //
        StartCoroutine(IBusketGetAway(true));
    }

    public override void ItemFree()
    {
        base.ItemFree();
        SoundManager.insta.StopSoundLoop();
        //
        StartCoroutine(IBusketGetAway(false));

        m_enabled = false;
        //
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {   // End
            b_mayTaken = false;
            m_end = true;
            StartMove(m_points2);
        }
        else
        {
            StartMove(m_points1);
        }
    }

    IEnumerator IBusketGetAway(bool _away)
    {
        Vector3 pos1 = m_Bucket.position;
        // The shift is in world x, 0.45 units over 0.1 s.
        Vector3 pos2 = pos1 + new Vector3(_away ? 0.45f : -0.45f, 0, 0);

        for (float t = 0f; t < 1f; t += (Time.deltaTime / 0.1f))
        {
            m_Bucket.position = Vector3.Lerp(pos1, pos2, t);
            yield return null;
        }
        m_Bucket.position = pos2;
    }

    private void LateUpdate()
    {
        if (b_work)
        {
            if (m_enabled)
            {
                if (VerifyPoint(m_Brush_point.position))
                {
                    // Nearest cell counted from the left and bottom edges. With left at -1 and a
                    // 0.1 cell, x = 0.04 gives 10.4, which rounds to cell 10. Points past the
                    // edges clamp to the border cells.
                    int cell_x = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.x - m_Collider_borders.x) / cell_x_offset), 0, i_cell_step - 1);
                    int cell_y = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.y - m_Collider_borders.height) / cell_y_offset), 0, i_cell_step - 1);
                    // Each cell counts only once, so rubbing the same spot neither fades the
                    // plaster nor advances the job.
                    if (!m_Cells[cell_x, cell_y])
                    {
                        m_Cells[cell_x, cell_y] = true;
                        //
                        m_Brush_PS.transform.position = m_Brush_point.position;
                        m_Brush_PS.Emit(1);
                        m_cells_free--;
                        //
                        Color _color = m_shtukaturka.color;
                        // At 0.05 per cell, a full load of plaster lasts about twenty new cells.
                        _color.a = Mathf.Clamp01(_color.a - f_shtuk_downColorSpeed);
                        m_shtukaturka.color = _color;
                        //
                        if (m_cells_free <= i_target_cells)
                        {
                            b_work = false;
                            Scene_Manager.insta.m_current_manager.JobComplite();
                        }
                        // Tested after the target, so the cell that reaches the target sends the
                        // trowel off rather than back to the bucket.
                        if (_color.a <= 0)
                        {
                            // Out of plaster: the manager's Complite answers false by releasing
                            // the held item through the item controller.
                            Scene_Manager.insta.m_current_manager.Complite("kelma", false);
                        }
                    }
                }
            }
        }
    }

    private bool VerifyPoint(Vector3 _ver_Point)
    {
        bool _ver = false;
        // A zero-direction raycast probes only the point itself; the returned hit must be the
        // target collider, so another collider in m_RayMask hit there blocks painting.
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, m_RayMask);
        if (hitInfo && hitInfo.collider == m_Target_collider)
        {
            _ver = true;
        }

        return _ver;
    }

    public void FillAll()
    {
        // Marks every remaining cell as painted and emits one particle at its grid point, leaving
        // m_cells_free unchanged. The grid points run from the left and bottom edges, so they stop
        // one cell short of the right and top edges.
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

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        // Yellow outline of the paint area, drawn 10 units back in z.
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
                // The grid exists only after Init, so before that just the outline is drawn.
                if(m_Cells != null)
                {
                    float _x = m_Collider_borders.x + cell_x_offset * i;
                    float _y = m_Collider_borders.height + cell_y_offset * j;
                    //
                    if (m_Cells[i, j])
                        Gizmos.color = Color.red;
                    else
                        Gizmos.color = Color.green;
                    //
                    Gizmos.DrawWireSphere(new Vector3(_x, _y, m_Brush_point.position.z), 0.02f);
                }
            }
        }
    }

}
