using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a sprite's alpha by coroutine and turns off its renderer and collider when it is nearly
/// transparent.
/// </summary>
public class FadeScript : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer m_render;

    public AnimationCurve m_curve;

    public Transform m_collider_transf;

    public BoxCollider m_collider;

    private Color m_Color;

    [HideInInspector]
    public float t;

    public bool m_active;

    private MonoBehaviour m_Receiver;

    private string m_Func;

    public void AddCBFunc( MonoBehaviour _receiver, string _func )
    {
        this.m_Receiver = _receiver;
        this.m_Func = _func;
    }//end of public void AddCBFunc( MonoBehaviour _receiver, string _func )

    public void RunCB()
    {
        if( this.m_Receiver != null )
        {
            // RequireReceiver logs an error when the receiver has no method named m_Func.
            this.m_Receiver.SendMessage( this.m_Func, SendMessageOptions.RequireReceiver );
        }//end of if( this.m_Receiver != null )

        // Alpha at or below 0.05 counts as invisible, so the sprite also stops blocking input
        // through its collider.
        if( m_Color.a <= 0.05f )
        {
            m_render.enabled = false;
            m_collider.enabled = false;
        }//end of if( m_Color.a <= 0.05f )

    }//end of public void RunCB()

    public void ClearCB()
    {
        this.m_Receiver = null;
    }//end of public void ClearCB()

    public void Init( float _alpha )
    {
        m_render = transform.GetComponent<SpriteRenderer>();
        m_Color = m_render.color;
        m_Color.a = _alpha;
        m_render.color = m_Color;

        if( m_Color.a <= 0.05f )
        {
            m_render.enabled = false;
            m_collider.enabled = false;
        }//end of if( m_Color.a <= 0.05f )
    }//end of public void Init()

    public void StartFade( float _targetAlpha, float _time, AnimationCurve _curve )
    {
        // Both are switched on before fading, because a fade starting from an invisible state
        // needs them visible.
        this.m_render.enabled = true;
        this.m_collider.enabled = true;

        StartCoroutine( Fade( _targetAlpha, _time, _curve ) );
    }//end of public void StartFade( float _targetAlpha, float _time, AnimationCurve _curve )

    public void StartFade( float _targetAlpha, float _time )
    {
        this.m_render.enabled = true;
        this.m_collider.enabled = true;

        StartCoroutine( Fade( _targetAlpha, _time, this.m_curve ) );
    }//end of public void StartFade( float _targetAlpha, float _time )

    private IEnumerator Fade( float aValue, float aTime, AnimationCurve _curve )
    {
        m_active = true;
        float alpha = m_Color.a;
        t = 0f;
        
        while( t < 1f )
        {
            // The curve is evaluated on the lerped alpha, not on t, so the curve maps alpha values
            // to alpha values.
            m_Color.a = _curve.Evaluate( Mathf.Lerp( alpha, aValue, t ) );
            m_render.color = m_Color;

            yield return null;

            // Time advances after the yield, so the first frame always shows the start alpha.
            t += Time.deltaTime / aTime;
        }//end of while( t < 1f )

        // The loop can stop short of the target, so the exact value is set here.
        m_Color.a = aValue;
        m_render.color = m_Color;

        if( m_Color.a <= 0.05f )
        {
            m_render.enabled = false;
            m_collider.enabled = false;
        }

        this.RunCB();

        m_active = false;
    }//end of private IEnumerator Fade( float aValue, float aTime )
}//end of public class FadeScript : MonoBehaviour
