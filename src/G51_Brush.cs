/*
 * Drives a paint roller that follows waypoint paths and paints a grid laid over a target collider.
 * Init builds the grid and its bounds once, and Init_AtStart clears them for each round. On_Screen
 * and ItemFree send the roller along m_points1, or along m_points2 after the last job, through
 * StartMove, CalculatePoint and Mover. These chain one segment at a time and hand the roller back
 * to the player at the end of the path. While the roller is held, LateUpdate maps the brush tip to
 * a cell, marks each new cell once, drains the paint shown by m_kraska and reports the job once
 * enough cells are painted. Passing m_Kraska_point refills the paint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G51_Brush : G_Following_Item
{
    public Transform m_Brush_point;
    public ParticleSystem m_Brush_PS;
    Vector3 v_Brush_point;

    public SpriteRenderer m_BrushRender;

    public BoxCollider2D m_Target_collider;
    /// <summary>
    /// Stores left, top, right and bottom in x, y, width and height rather than a position and
    /// size, and every reader below uses it that way.
    /// </summary>
    Rect m_Collider_borders;
    public int i_cell_step = 20;
    public float i_target_percent = 0.6f;

    /// <summary>
    /// Painted flags indexed [x, y]. A cell counts once against m_cells_free however often the
    /// brush crosses it.
    /// </summary>
    bool[,] m_Cells;
    int m_cells_free;
    /// <summary>
    /// Free-cell count at which the job completes. With the defaults, 20 * 20 * 0.6 rounds to 240,
    /// so the job fires once 160 of the 400 cells are painted.
    /// </summary>
    int i_target_cells;
    float cell_x_offset, cell_y_offset;

    public float t_TimeMove = 0.25f;

    bool b_work;

    public Transform m_Bucket;
    Vector3 v_Bucket_def_pos;
    public Transform m_Bucket_parent;

    /// <summary>
    /// The path being followed. _pointNum indexes it, and point1 and point2tr are the two ends of
    /// the running segment.
    /// </summary>
    Transform[] m_points0;
    public Transform[] m_points1;
    public Transform[] m_points2;

    public Transform m_Kraska_point;
    int _pointNum;

    Vector3 point1;
    Vector3 point2;
    Transform point2tr;

    public SpriteRenderer m_kraska;
    Color m_kraska_color;
    public float f_kraska_downColorSpeed = 0.05f;
    /// <summary>
    /// Paint level from 1 (full) down to 0. It sets how far m_kraska's color has faded toward
    /// white.
    /// </summary>
    float f_kraska_current = 1f;

    /// <summary>
    /// Set when the last job's release sends the roller out on m_points2. It skips refills and
    /// makes the end of the path report completion instead of allowing pickup again.
    /// </summary>
    bool m_end;

    public override void Init()
    {
        base.Init();
        v_Brush_point = m_Brush_point.localPosition;
        m_Cells = new bool[i_cell_step, i_cell_step];
        i_target_cells = Mathf.RoundToInt(i_cell_step * i_cell_step * i_target_percent);

        // Dividing the half-size by 2.1 instead of 2 pulls each edge slightly inward. A collider 2
        // units wide gives edges about 0.952 from its centre rather than 1.
        float _error = 0.1f;
        m_Collider_borders = new Rect(
            m_Target_collider.transform.position.x - (m_Target_collider.size.x / (2 + _error)),
            m_Target_collider.transform.position.y + (m_Target_collider.size.y / (2 + _error)),
            m_Target_collider.transform.position.x + (m_Target_collider.size.x / (2 + _error)),
            m_Target_collider.transform.position.y - (m_Target_collider.size.y / (2 + _error))
            );

        // Cell pitch in world units is the span divided by i_cell_step; for example, 1.905 / 20
        // gives about 0.095.
        cell_x_offset = (m_Collider_borders.width - m_Collider_borders.x) / i_cell_step;
        cell_y_offset = (m_Collider_borders.y - m_Collider_borders.height) / i_cell_step;

        m_kraska_color = m_kraska.color;
        v_Bucket_def_pos = m_Bucket.localPosition;
    }

    public override void Init_AtStart()
    {
        StopAllCoroutines();
        m_Brush_point.localPosition = v_Brush_point;
        for (int x = 0; x < i_cell_step; x++)
            for (int y = 0; y < i_cell_step; y++)
                m_Cells[x, y] = false;

        m_cells_free = i_cell_step * i_cell_step;
        m_Brush_PS.Clear();

        transf.position = m_Spawn_Point;
        b_work = false;
        m_end = false;

        m_Bucket.SetParent(transf);
        m_Bucket.localPosition = v_Bucket_def_pos;
        f_kraska_current = 1;
        m_BrushRender.sortingOrder = 3;
        m_kraska.sortingOrder = 3;
        Obj.SetActive(false);
    }

    public override void On_Screen()
    {
        base.On_Screen();
        m_Resp_Point = transf.position;
        b_mayTaken = false;
        b_work = true;
        m_enabled = false;
        m_Bucket.SetParent(m_Bucket_parent);
        StartMove(m_points1);
    }

    public void StartMove(Transform[] _tr)
    {
        m_points0 = _tr;

        EnableCollider(false);
        _pointNum = 0;
        CalculatePoint();
    }

    void CalculatePoint()
    {
        // Runs once for each point reached. Reaching index 1 drops the draw order back to 3 from
        // the 5 set in Taken.
        point1 = m_points0[_pointNum].position;

        if (_pointNum == 1)
        {
            m_BrushRender.sortingOrder = 3;
            m_kraska.sortingOrder = 3;
        }

        _pointNum++;

        // If points remain, the next segment is animated; Mover calls back here on arrival, so the
        // path plays out as a chain of coroutines.
        if (_pointNum < m_points0.Length)
        {
            point2tr = m_points0[_pointNum];
            StartCoroutine(Mover());
        }
        else
        {
            // The path is finished. After the exit path the bucket rides with the roller and the
            // stage is told the roller is done; otherwise the roller waits to be picked up.
            transf.localScale = Vector3.one;
            if (m_end)
            {
                m_Bucket.SetParent(transf);
                Scene_Manager.insta.m_current_manager.Complite("valik", true);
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
        // Duration grows with distance, since t_TimeMove is seconds per world unit; a 2-unit leg
        // at 0.25 takes 0.5 s. A zero-length leg makes the step infinite, so it ends after one
        // frame.
        float _time = (point1 - point2tr.position).magnitude * t_TimeMove;

        for (float t = 0; t < 1; t += Time.deltaTime / _time)
        {
            transf.position = Vector3.Lerp(point1, point2tr.position, t);
            yield return null;
        }
        transf.position = point2tr.position;
        // VerifyPoint runs before CalculatePoint advances _pointNum, so it checks the point just
        // reached.
        VerifyPoint();
        CalculatePoint();
    }

    void VerifyPoint()
    {
        if (!m_end)
            if (m_points0[_pointNum] == m_Kraska_point)
            {
                SoundManager.insta.PlaySound(a_Work_Sound, this);
                m_kraska_color.a = 1;
                m_kraska.color = m_kraska_color;
                f_kraska_current = 1;
            }
    }

    public override void Taken()
    {
        base.Taken();
        EnableCollider(false);
        // While the roller is held, the bucket slides aside and the roller draws at order 5, above
        // the scene.
        StartCoroutine(IBusketGetAway(true));
        m_enabled = true;
		SoundManager.insta.PlaySoundLoop(a_Work_Sound_2);
		m_BrushRender.sortingOrder = 5;
		m_kraska.sortingOrder = 5;
    }

    public override void ItemFree()
    {
        base.ItemFree();
        SoundManager.insta.StopSoundLoop();
        StartCoroutine(IBusketGetAway(false));
        m_enabled = false;
        // If the last required job is done, the roller leaves on m_points2 and can't be picked up
        // again. Otherwise it returns on m_points1, which passes the paint point to refill.
        if (Scene_Manager.insta.m_current_manager.m_JobCounter == i_Need_Jobs_Counter)
        {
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
        Vector3 _pointPosition0 = m_Bucket.position;
        // The offset is relative to where the bucket is now, so an away move followed by a back
        // move returns it to its start. Each move takes 0.1 s.
        Vector3 _pointPosition1 = _pointPosition0 + new Vector3(_away ? 0.45f : -0.45f, 0, 0);
        for (float t = 0; t < 1; t += Time.deltaTime / 0.1f)
        {
            m_Bucket.position = Vector3.Lerp(_pointPosition0, _pointPosition1, t);
            yield return null;
        }
        m_Bucket.position = _pointPosition1;
    }

    private void LateUpdate()
    {
        if (b_work && m_enabled)
            if (VerifyPoint(m_Brush_point.position))
            {
                // The cell index is the rounded distance from the left (or bottom) edge, in
                // pitches, clamped to the grid. With left at -0.95 and pitch 0.095, x = 0 gives
                // 10, and the right edge gives 20, which is clamped to 19.
                int _x = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.x - m_Collider_borders.x) / cell_x_offset), 0, i_cell_step - 1);
                int _y = Mathf.Clamp(Mathf.RoundToInt((m_Brush_point.position.y - m_Collider_borders.height) / cell_y_offset), 0, i_cell_step - 1);

                if (!m_Cells[_x, _y])
                {
                    m_Cells[_x, _y] = true;
                    m_Brush_PS.transform.position = m_Brush_point.position;
                    m_Brush_PS.Emit(1);
                    m_cells_free--;
                    // At the default 0.05 per cell the roller runs dry after 20 new cells.
                    f_kraska_current = Mathf.Clamp01(f_kraska_current - f_kraska_downColorSpeed);
                    m_kraska.color = Color.Lerp(Color.white, m_kraska_color, f_kraska_current);

                    // Setting b_work to false stops further painting, so the job is reported only
                    // once.
                    if (m_cells_free <= i_target_cells)
                    {
                        b_work = false;
                        Scene_Manager.insta.m_current_manager.JobComplite();
                    }

                    // Reported every time an empty roller reaches a new cell, since the level
                    // stays clamped at zero; after the target test, so the cell that reaches the
                    // target sends the roller off rather than back to the paint.
                    if (f_kraska_current <= 0)
                        Scene_Manager.insta.m_current_manager.Complite("valik", false);
                }
            }
    }

    bool VerifyPoint(Vector3 _ver_Point)
    {
        bool _complite = false;
        // A zero-direction ray works as a point query. Only a hit whose collider is the target
        // counts.
        hitInfo = Physics2D.Raycast(_ver_Point, Vector2.zero, 3.1f, m_RayMask);
        if (hitInfo && hitInfo.collider == m_Target_collider)
        {
            _complite = true;
        }
        return _complite;
    }

    /// <summary>
    /// Marks every unpainted cell and emits a particle at its grid point, from the left and bottom
    /// edges up to one pitch short of the right and top. It leaves m_cells_free and the paint level
    /// unchanged.
    /// </summary>
    public void FillAll()
    {
        for (int x = 0; x < i_cell_step; x++)
            for (int y = 0; y < i_cell_step; y++)
                if (m_Cells[x, y] == false)
                {
                    float _x = m_Collider_borders.x + (cell_x_offset * x);
                    float _y = m_Collider_borders.height + (cell_y_offset * y);
                    m_Brush_PS.transform.position = new Vector3(_x, _y, m_Brush_point.position.z);
                    m_Brush_PS.Emit(1);
					m_Cells[x, y] = true;
                }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Vector3 _zOffset = new Vector3(0, 0, 10);

        Gizmos.color = Color.yellow;
        // Draws the inset bounds in yellow, pushed 10 units along z, and each cell's grid point in
        // red when painted or green when free. The null check lets this run in the editor before
        // Init.
        Vector3 match0_l = new Vector3(m_Collider_borders.x, m_Collider_borders.y, transform.position.z) + _zOffset;
        Vector3 match0_r = new Vector3(m_Collider_borders.width, m_Collider_borders.y, transform.position.z) + _zOffset;
        Gizmos.DrawLine(match0_l, match0_r);
        Vector3 match1_r = new Vector3(m_Collider_borders.width, m_Collider_borders.height, transform.position.z) + _zOffset;
        Gizmos.DrawLine(match0_r, match1_r);
        Vector3 match1_l = new Vector3(m_Collider_borders.x, m_Collider_borders.height, transform.position.z) + _zOffset;
        Gizmos.DrawLine(match1_r, match1_l);
        Gizmos.DrawLine(match1_l, match0_l);

        for (int x = 0; x < i_cell_step; x++)
            for (int y = 0; y < i_cell_step; y++)
                if (m_Cells != null)
                {
                    float x_pos = m_Collider_borders.x + (cell_x_offset * x);
                    float y_pos = m_Collider_borders.height + (cell_y_offset * y);
                    if (m_Cells[x, y])
                        Gizmos.color = Color.red;
                    else
                        Gizmos.color = Color.green;
                    Gizmos.DrawWireSphere(new Vector3(x_pos, y_pos, m_Brush_point.position.z), 0.02f);
                }
    }
}
