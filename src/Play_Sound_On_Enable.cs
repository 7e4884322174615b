/*
 * Plays the sound in a_sound each time this object is enabled, whenever the SoundManager instance
 * exists.
 */
using UnityEngine;

public class Play_Sound_On_Enable : MonoBehaviour
{
    public ESound a_sound;

    private void OnEnable()
    {
        if( SoundManager.insta != null )
        {
            SoundManager.insta.PlaySound( this.a_sound, this );
        }
    }
}//end of public class Play_Sound_On_Enable
