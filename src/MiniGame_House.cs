/*
 * Groups the effect components of one mini-game house. Shake is the light random cue and plays
 * only the shakers. Touched is the full selection response and starts the scalers, one-time moves,
 * shakers and rotation accelerators together. The selection screen matches i_number_game against a
 * button's number to find the house to touch.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MiniGame_House : GameObj_Base
{
    public bool         b_Collect;
    [SerializeField]
    public int          i_number_game;

    [SerializeField]
    public SinRotate[] m_SinRotates;

    /// <summary>
    /// When true, Shake does nothing, and the shakers run only through Touched.
    /// </summary>
    public bool                 b_Shake_Onle_Touch;
    [SerializeField]
    public Obj_Shaker[]         m_Shakers;

    [SerializeField]
    public TimeScale[]      m_Scales;
    [SerializeField]
    public SinColorBlinker[]    m_Blinkers;

    [SerializeField]
    public LocalMoveOneTime[]   m_MoveOne;

    [SerializeField]
    public SinRotateAccelerator[]    m_SinRot_Accels;


    public void Shake()
    {
        if(!b_Shake_Onle_Touch)
        {
            if (m_Shakers.Length > 0)
            {
                for (int i = 0; i < m_Shakers.Length; i++)
                {
                    m_Shakers[i].Play();
                }
            }
        }
    }

    /// <summary>
    /// Each group of effects is started independently, and an empty array simply skips its group.
    /// </summary>
    public override void Touched()
    {
        if (m_Scales.Length > 0)
        {
            for (int i = 0; i < m_Scales.Length; i++)
            {
                m_Scales[i].StartScale();
            }
        }

        if (m_MoveOne.Length > 0)
        {
            for (int i = 0; i < m_MoveOne.Length; i++)
            {
                m_MoveOne[i].Play();
            }
        }

        if (m_Shakers.Length > 0)
        {
            for (int i = 0; i < m_Shakers.Length; i++)
            {
                m_Shakers[i].Play();
            }
        }

        if (m_SinRot_Accels.Length > 0)
        {
            for (int i = 0; i < m_SinRot_Accels.Length; i++)
            {
                m_SinRot_Accels[i].Play();
            }
        }
    }
}
