/*
 * Horizontal carousel of objects moved by swipes. Init spaces the children evenly across
 * v_X_range, alternating them above and below. Each accepted swipe slides the whole slider two
 * spacings along m_X_Curve. The resulting offset is stored globally in units of spacing, and
 * Init_AtStart restores it. m_enabled is false while a slide runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slider_objects : TouchReceiver
{
    public Transform[] m_Objects;

    public float f_Slide_Time = 0.25f;
    public AnimationCurve m_X_Curve;
    public Vector2 v_X_range;

    Vector2 v_X_range_2;
    float _deltaX;

    public AudioClip a_Swipe_Sound;

    public bool b_Block_UI = true;

    public override void Init()
    {
        base.Init();

        transf.localPosition = Vector3.zero;

        // This is the spacing between neighbours, and it needs at least two objects to be finite.
        // Example: a range of (-10, 10) with 5 objects gives a spacing of 20 / 4 = 5.
        _deltaX = (v_X_range.y - v_X_range.x) / (m_Objects.Length - 1);

        // Shrinks the range by one spacing on each side; with the example above it becomes (-5,
        // 5). A new slide starts only while the slider is strictly inside it.
        v_X_range_2 = new Vector2(v_X_range.x + _deltaX, v_X_range.y - _deltaX);


        for (int i = 0; i < m_Objects.Length; i++)
        {
            // Even indices sit at +m_Offset.y and odd ones at -m_Offset.y, both shifted by
            // m_Offset.z.
            int _sin = i % 2;

            m_Objects[i].localPosition = new Vector3(v_X_range.x + _deltaX * i, (_sin == 0 ? m_Offset.y : -m_Offset.y) + m_Offset.z, m_Objects[i].localPosition.z);

            m_Objects[i].gameObject.SetActive(true);
        }
    }

    public override void Init_AtStart()
    {
        // Relies on _deltaX computed in Init, so Init must run first; otherwise _deltaX is zero
        // and the slider stays at the origin.
        float f_Move_x = _deltaX * Global.f_Choose_X_last;

        transf.localPosition = new Vector3(f_Move_x, 0f, 0f);
    }

    public override void Initilization()
    {
        Obj.SetActive(true);
        InputClass.insta.AddController(this);
        m_enabled = true;
    }

    public override void OnGesture(CGesture gesture)
    {
        base.OnGesture(gesture);

        // Gestures that end outside m_Resolution are ignored.
        m_InZone = m_Resolution.Contains(gesture.endPoint);

        if (!m_InZone || !m_enabled)
        {
            return;
        }

        if (gesture.type == CGesture.EType.swipe)
        {
            float _swipe = gesture.endPoint.x - gesture.startPoint.x;

            if(_swipe > 0f)
            {
                // Example: at x = 0, which is below 5, a right swipe slides to 10. After that
                // further right swipes fail this check and are ignored.
                if (transf.localPosition.x < v_X_range_2.y)
                {
                    StartCoroutine("IMove", 1f);
                }
            }
            if (_swipe < 0)
            {
                if (transf.localPosition.x > v_X_range_2.x)
                {
                    StartCoroutine("IMove", -1f);
                }
            }
        }
    }


    IEnumerator IMove(float _dir)
    {
        SoundManager.insta.PlaySound(a_Swipe_Sound, this);

        // Clearing m_enabled blocks new swipes and the selection screen's random shakes until the
        // slide ends.
        m_enabled = false;

        if (b_Block_UI)
            Scene_Manager.insta.BlockControlCollider(true);

        Vector3 pos1 = transf.localPosition;
        // Each slide covers two spacings, 10 units in the example.
        float _x = _deltaX * 2 * _dir;

        // t advances by deltaTime / f_Slide_Time, so the loop lasts about f_Slide_Time seconds. It
        // can stop short of t = 1, which is why the position is set exactly afterwards.
        for (float t = 0f; t < 1f; t += Time.deltaTime / (f_Slide_Time))
        {
            transf.localPosition = pos1 + new Vector3(_x * m_X_Curve.Evaluate(t), 0f, 0f);
            yield return null;
        }


        transf.localPosition = pos1 + new Vector3(_x, 0f, 0f);
        // Saved in units of spacing, so 10 / 5 = 2. Init_AtStart later rebuilds the position as 5
        // * 2.
        Global.f_Choose_X_last = transf.localPosition.x / _deltaX;

        m_enabled = true;

        if (b_Block_UI)
            Scene_Manager.insta.BlockControlCollider(false);
    }
}
