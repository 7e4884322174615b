/*
 * Holds small serializable helpers. C_Transf_z pairs a transform with a start and an end local z.
 * C_Animation plays a frame animation by keeping one frame object active at a time. Init must run
 * before Play, NextFrame or SetColor, since it fills the renderer cache and sets the frame delay.
 */
using UnityEngine;



[System.Serializable]
public class C_Transf_z
{
  public Transform _transf;
  public Vector2 _zPos;
  public C_Transf_z(Transform _tr, float _zOffset)
  {
    _transf = _tr;
    // With local z 0.5 and offset 2, _zPos is (0.5, 2.5); the one-argument form uses an offset of
    // -1, giving (0.5, -0.5).
    _zPos = new Vector2(_tr.localPosition.z, _tr.localPosition.z + _zOffset);
  }
  public C_Transf_z(Transform _tr)
  {
    _transf = _tr;
    _zPos = new Vector2(_tr.localPosition.z , _tr.localPosition.z - 1f);
  }
}
[System.Serializable]
public class C_Animation
{
	public EAnim m_animName;
    private int m_currentFrame;
    [HideInInspector]
    public float m_frame_delay;
    public bool m_Loop;
    public GameObject[] m_Frames;
    private SpriteRenderer[] m_sprRenders;
    private bool m_forward = true;
    [HideInInspector]
    public bool b_last_Frame;
    public float m_FPS = 24;

    public void Init()
    {
        b_last_Frame = false;
        m_frame_delay = 1 / m_FPS;
        m_sprRenders = new SpriteRenderer[m_Frames.Length];
        for (int i = 0; i < m_Frames.Length; ++i)
        {
            m_sprRenders[i] = m_Frames[i].gameObject.GetComponent<SpriteRenderer>();
            m_Frames[i].SetActive(false);
        }
    }

    public void Play()
    {
        Play(true);
    }

    public void Play(bool _playForward)
    {
        m_forward = _playForward;
        m_currentFrame = _playForward ? 0 : m_Frames.Length - 1;
        for (int i = 0; i < m_Frames.Length; ++i) m_Frames[i].SetActive(false);
        m_Frames[m_currentFrame].SetActive(true);
    }

    public bool NextFrame()
    {
        bool b = false;
        int k = m_currentFrame;
        m_currentFrame += m_forward ? 1 : -1;
        int n = m_Frames.Length - 1;
        // b_last_Frame marks reaching the highest index; with 3 frames playing forward, it turns
        // true on the step from 1 to 2.
        b_last_Frame = m_currentFrame == n ? true : false;

        if (m_currentFrame >= 0 && m_currentFrame <= n)
        {
            m_Frames[k].SetActive(false);
            m_Frames[m_currentFrame].SetActive(true);

            b = true;
        }
        else
        {
            // Past either end, a looping clip wraps to its starting frame. A non-looping clip
            // returns false and leaves the last shown frame active.
            if (m_Loop)
            {
                m_currentFrame = m_forward ? 0 : m_Frames.Length - 1;
                m_Frames[k].SetActive(false);
                m_Frames[m_currentFrame].SetActive(true);

                b = true;
            }
            else
            {
                b = false;
            }
        }
        return b;
    }

    public void SetColor(Color _color)
    {
        for (int i = 0; i < m_sprRenders.Length; ++i)
        {
            m_sprRenders[i].color = _color;
        }
    }

    public void ChangeFpsOffset(float _Fps_Offset)
    {
        // The offset is added to the base rate: 24 fps with an offset of 6 gives a delay of 1/30
        // s.
        m_frame_delay = 1 / (m_FPS + _Fps_Offset);
    }
}


public class AnimClasses
{

}
