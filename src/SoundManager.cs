/*
 * Plays sound effects and music through five AudioSources: a one-shot channel, three looping
 * channels and a music channel. Effects are looked up by ESound in m_sounds and music by EMusic in
 * m_music, taking the first matching entry for effects. Initwake must run first, because it sets
 * insta and records the music volume that rising music fades return to. Music and effect fades run
 * as coroutines over time_fade_music and time_fade_sound, and SetDefaulVolume restores the effect
 * channels to full volume afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector entry tying an ESound value to its clip.
/// </summary>
[System.Serializable]
public class CSound
{
	[HideInInspector]
	public string _name;
	public ESound _sound;
	public AudioClip _audioClip;
}

/// <summary>
/// Inspector entry tying an EMusic value to a clip; several entries may share one value and
/// StartTrack picks among them.
/// </summary>
[System.Serializable]
public class CMusic
{
	public EMusic _music;
	public AudioClip _musicClip;
}

[ExecuteInEditMode]
public class SoundManager : MonoBehaviour 
{
	public static SoundManager insta;
	public bool b_rename;

	public AudioSource m_Music, m_Sound_One, m_Sound_Loop, m_Sound_Loop_2, m_Sound_Loop_3;
    /// <summary>
    /// Music volume captured in Initwake; rising fades end at this value.
    /// </summary>
    float m_audioVolume;
	public CMusic[] m_music;
	public CSound[] m_sounds;
	/// <summary>
	/// Scratch list of candidate clips rebuilt by each StartTrack call.
	/// </summary>
	List <AudioClip> m_tracks = new List<AudioClip> ();

	public float time_fade_music = 0.75f; //this for full rize or full fade
    public float time_fade_sound = 0.25f; //this for full rize or full fade

    /// <summary>
    /// Extra sources faded with the effects in ISoundsFade; the list is cleared at the end of each
    /// fade, so sources must be added again for every screen.
    /// </summary>
    public List<AudioSource> m_AudioSources = new List<AudioSource>();

    public void Initwake ()
	{
		insta = this;
		m_audioVolume = m_Music.volume;
	}

	public void PlaySound (AudioClip _sound, MonoBehaviour _from)
	{
		if(_sound != null)
        {
            m_Sound_One.PlayOneShot(_sound);
        }
	}

	/// <summary>
	/// Plays the first entry matching the enum; an unlisted value plays nothing.
	/// </summary>
	public void PlaySound (ESound _sound, MonoBehaviour _from)
	{
		for(int i = 0; i < m_sounds.Length; i++)
		{
			if(m_sounds [i]._sound == _sound)
			{
				m_Sound_One.PlayOneShot (m_sounds [i]._audioClip);
                break;
			}
		}
    }
    //LOOP
    public void PlaySoundLoop (AudioClip _sound)
	{
        if (m_Sound_Loop.isPlaying)
            return;
        m_Sound_Loop.enabled = false;
        m_Sound_Loop.clip = _sound;
        m_Sound_Loop.enabled = true;
    }
	/// <summary>
	/// Unlike the clip overload, this replaces the loop even while one is playing.
	/// </summary>
	public void PlaySoundLoop (ESound _sound)
	{
		for(int i = 0; i < m_sounds.Length; i++)
		{
			if(m_sounds [i]._sound == _sound)
			{
                m_Sound_Loop.enabled = false;
                m_Sound_Loop.clip = m_sounds [i]._audioClip;
                m_Sound_Loop.enabled = true;
                break;
			}
		}
	}
	/// <summary>
	/// Disabling the source stops it; the clip is cleared so the next call starts clean.
	/// </summary>
	public void StopSoundLoop ()
	{
        if (!m_Sound_Loop.isPlaying)
            return;
        m_Sound_Loop.enabled = false;
        m_Sound_Loop.clip = null;
    }
    //LOOP 2
    public void PlaySoundLoop_2(AudioClip _sound)
    {
        if (m_Sound_Loop_2.isPlaying)
            return;
        m_Sound_Loop_2.enabled = false;
        m_Sound_Loop_2.clip = _sound;
        m_Sound_Loop_2.enabled = true;
    }
    public void StopSoundLoop_2()
    {
        if (!m_Sound_Loop_2.isPlaying)
            return;
        m_Sound_Loop_2.enabled = false;
        m_Sound_Loop_2.clip = null;
    }
    //LOOP 3
    public void PlaySoundLoop_3(AudioClip _sound)
    {
        if (m_Sound_Loop_3.isPlaying)
            return;
        m_Sound_Loop_3.enabled = false;
        m_Sound_Loop_3.clip = _sound;
        m_Sound_Loop_3.enabled = true;
    }
    public void StopSoundLoop_3()
    {
        if (!m_Sound_Loop_3.isPlaying)
            return;
        m_Sound_Loop_3.enabled = false;
        m_Sound_Loop_3.clip = null;
    }
    //MUSIC
    public void StartTrack (EMusic _music, EMusic _lastMusic)
	{
		m_tracks.Clear ();
		for(int i = 0; i < m_music.Length; i++)
		{
            if (m_music [i]._music == _music && m_music[i]._music != _lastMusic)
            {
                m_tracks.Add(m_music [i]._musicClip);
            }
		}
        if (m_tracks.Count > 0)
        {
            m_Music.clip = m_tracks[Mathf.RoundToInt(UnityEngine.Random.value * (m_tracks.Count - 1))];
        }
        // Runs even with no candidate, fading the existing clip back in.
        StartCoroutine (IAudioFade (true));
	}

	/// <summary>
	/// Rising fades Play first and then raise the volume; falling fades Stop once silent.
	/// </summary>
	public IEnumerator IAudioFade (bool _rize)
	{
		float t = 0f;
		float m_volume1 = m_Music.volume;
        // Both fades start from the current volume, so an interrupted fade still takes the full
        // duration.
        float m_volume2 = _rize == true ? m_audioVolume : 0f;
        if (_rize == true)
        {
            // The switch's fade-out ends in the frame the new track starts, so Play waits a frame
            // for it to stop the old track.
            yield return null;
            m_Music.Play ();
        }

        while (t < 1f)
		{
			m_Music.volume = Mathf.Lerp (m_volume1, m_volume2, t);
			yield return null; 
			// Example: time_fade_music 0.75 at 60 fps adds about 0.022 per frame, so t reaches 1
			// after about 45 frames.
			t += Time.deltaTime / time_fade_music;
		}
        m_Music.volume = m_volume2;
		if (_rize == false)
		{
			m_Music.Stop ();
		}
	}

    /// <summary>
    /// The coroutine is started by name so StopCoroutine with the same name can cancel it; the
    /// volumes stay where the fade left them.
    /// </summary>
    public void SoundFading (bool _value)
    {
        if (_value == true)
        {
            StartCoroutine("ISoundsFade");
        }
        else
        {
            StopCoroutine ("ISoundsFade");
        }
    }

    public IEnumerator ISoundsFade ()
    {
        float t = 0f;
        float m_volume1 = m_Sound_One.volume;
        float m_volume2 = m_Sound_Loop.volume;
        float m_volume3 = m_Sound_Loop_2.volume;
        float m_volume4 = m_Sound_Loop_3.volume;

        while (t < 1f)
        {
            m_Sound_One.volume = Mathf.Lerp(m_volume1, 0f, t);
            m_Sound_Loop.volume = Mathf.Lerp(m_volume2, 0f, t);
            m_Sound_Loop_2.volume = Mathf.Lerp(m_volume3, 0f, t);
            m_Sound_Loop_3.volume = Mathf.Lerp(m_volume4, 0f, t);
            if (m_AudioSources.Count > 0)
            {
                for (int i = 0; i < m_AudioSources.Count; i++)
                {
                    // Registered sources always fade from 1, whatever their starting volume.
                    m_AudioSources[i].volume = Mathf.Lerp(1f, 0f, t);
                }
            }
            yield return null;
            t += Time.deltaTime / time_fade_sound;
        }

        // After the fade every effect channel is silent and the loops are stopped and cleared.
        m_Sound_One.volume = 0f;
        m_Sound_One.Stop();
        m_Sound_Loop.volume = 0f;
        StopSoundLoop();
        m_Sound_Loop_2.volume = 0f;
        StopSoundLoop_2();
        m_Sound_Loop_3.volume = 0f;
        StopSoundLoop_3();
        if (m_AudioSources.Count > 0)
        {
            for (int i = 0; i < m_AudioSources.Count; i++)
            {
                m_AudioSources[i].volume = 0f;
            }
        }
        m_AudioSources.Clear();
    }

    /// <summary>
    /// Resets only the four effect channels; the music source and registered sources are left as
    /// they are.
    /// </summary>
    public void SetDefaulVolume ()
    {
        m_Sound_One.volume = 1f;
        m_Sound_Loop.volume = 1f;
        m_Sound_Loop_2.volume = 1f;
        m_Sound_Loop_3.volume = 1f;
    }
}
