using System.Collections;
using UnityEngine;

/// <summary>
/// Deactivates its object a set time after each enable and can return it to a parent first.
/// </summary>
public class Obj_Disabler_by_Time : MonoBehaviour
{
    public float f_Time_Off = 3.1f;

    public Transform m_parent;

    public Obj_Disabler_by_Time()
    {

    }//end of constructor Obj_Disabler_by_Time

    void OnEnable()
    {
        // A re-enable restarts the countdown instead of stacking timers.
        StopAllCoroutines();

        StartCoroutine( IDelayedOff() );
    }//end of void OnEnable()

    private IEnumerator  IDelayedOff()
    {
        yield return new WaitForSeconds( this.f_Time_Off );

        if( this.m_parent != null )
        {
            // Re-parenting before deactivation lets pooled effects go back under their container.
            this.transform.SetParent( this.m_parent );
        }//end of if( this.m_parent != null )

        this.gameObject.SetActive( false );
    }//end of   IEnumerator  IDelayedOff()
}//end of public class Obj_Disabler_by_Time
