/*
 * Plays effects on the object's existing AudioSource and background music on a second source that
 * it adds. AllowSound persists the on/off choice in PlayerPrefs, and m_AllowSound caches it for
 * Update. When sound is off, Update stops the music; otherwise it starts the next track whenever
 * the music source is idle and not paused.
 */
using UnityEngine;
using System.Collections;

public class TALTADORSounds : MonoBehaviour 
{
	public AudioClip[] m_FireFX;
  public AudioClip[] m_MusicList;
  public AudioClip m_ShutterSound;

  private AudioSource m_Src;
  private AudioSource m_MusicSource;
  private int m_Index;

  public bool AllowSound
  {
    get
    {
      // 99 means on. A missing key reads as 0, so sound stays off until the setting is written,
      // which Start does on first launch.
      return PlayerPrefs.GetInt("Sound") == 99;
    }
    set
    {
      if(value)
      {
        PlayerPrefs.SetInt("Sound", 99);
      }
      else
      {
        PlayerPrefs.SetInt("Sound", 0);
      }
      // Music is started only on a change from off to on, compared against the cached value.
      if(value && !m_AllowSound)
      {
        m_MusicSource.Play();
      }
      m_AllowSound = value;
      PlayerPrefs.Save();
    }
  }

  private bool m_AllowSound;
  private bool m_Pause;

	void Start ()
	{
    m_Src = this.GetComponent<AudioSource>();
    m_MusicSource = this.gameObject.AddComponent<AudioSource>();
    // On first launch sound defaults to on, and the FirstTime flag keeps this from repeating.
    if(PlayerPrefs.GetInt("FirstTime") != 99)
    {
      AllowSound = true;
      PlayerPrefs.SetInt("FirstTime",99);
      PlayerPrefs.Save();
    }
    m_MusicSource.clip = m_MusicList[0];
    m_MusicSource.Play();
    // The first track plays here, so Update continues from index 1.
    m_Index++;
    m_AllowSound = AllowSound;
	}

  public void PlayShutterSound()
  {
    if(this.AllowSound)
    {
      m_Src.PlayOneShot(m_ShutterSound);
    }
  }

  public void PlayFireFX()
  {
    if(this.AllowSound)
    {
      m_Src.PlayOneShot(m_FireFX[0]);
      StartCoroutine("waitToComplete");
    }
  }

  IEnumerator waitToComplete()
  {
    while(m_Src.isPlaying)  yield return null;
      // Runs once the fire one-shot has finished, then loops the second fire clip if sound is
      // still on.
      if(this.AllowSound)
      {
      m_Src.clip = m_FireFX[1];
      m_Src.loop = true;
      m_Src.Play();
    }
  }

  public void StopFireFX()
  {
    m_Src.Stop();
    m_Src.loop = false;
  }

  public void PauseMusic()
  {
    // Paused music reports that it is not playing, so this flag keeps Update from starting a new
    // track.
    m_Pause = true;
    if(m_AllowSound) m_MusicSource.Pause();
  }

  public void ResumeMusic()
  {
    m_Pause = false;
    if(m_AllowSound) m_MusicSource.UnPause();
  }

	void Update ()
	{
    if(m_AllowSound)
    {
      if(!m_MusicSource.isPlaying && !m_Pause)
      {
        m_MusicSource.clip = m_MusicList[m_Index];
        if(m_Index < m_MusicList.Length -1)
        {
          // The index wraps around, so with 3 tracks the order after the first is 1, 2, 0, 1 and
          // so on.
          m_Index++;
        }else
        {
          m_Index = 0;
        }
        m_MusicSource.Play();
      }
    }else
    {
      if(m_MusicSource.isPlaying)
      {
        m_MusicSource.Stop();
      }
    }
	}
}
