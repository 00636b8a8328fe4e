/*
 * Plays one background track on m_mainAudioSource and spawns AudioElement objects for one-shot
 * effects. Clips are picked from m_audioClips using the EAudioClip value as the index. Background
 * replay runs as a chain of coroutines: it stops the track after its length, waits the interval
 * and restarts it. Start applies the saved music and effect settings from PlayerData. Turning
 * music off disables the source, which makes playClipLoopBgm do nothing; turning effects off
 * destroys live elements and blocks new ones.
 */
using System.Collections;
using System.Collections.Generic;
using GameDeclare;
using UnityEngine;
public class AudioMng : MonoBehaviour {
    public static AudioMng Instance = null;

    public AudioSource m_mainAudioSource;
    /// <summary>
    /// Order must match EAudioClip, since each value's int is used as the index.
    /// </summary>
    public AudioClip[] m_audioClips;

    private Coroutine m_coroutineForPlayBgm;

    private bool m_isUseEffectAudio = true;

    /// <summary>
    /// 循环播放背景音乐
    /// </summary>
    /// <param name="intervalTime">两次循环间隔时间，-1则为不间隔</param>
    public void playClipLoopBgm(GameDeclare.EAudioClip clipType, float intervalTime = 0)
    {
        // A disabled source means music is switched off, so nothing starts.
        if (m_mainAudioSource.enabled == false) return;

        m_mainAudioSource.clip = m_audioClips[(int) clipType];
        m_mainAudioSource.loop = true;
        m_mainAudioSource.Play();

        // Any running replay chain is stopped so that only one chain drives the source.
        if (m_coroutineForPlayBgm != null)
        {
            StopCoroutine(m_coroutineForPlayBgm);
            m_coroutineForPlayBgm = null;
        }
        m_coroutineForPlayBgm = StartCoroutine(pauseAndIntervalPlayBgm(m_mainAudioSource.clip.length, intervalTime));
    }

    public void stopClipLoopBgm()
    {
        if (m_mainAudioSource != null) m_mainAudioSource.Stop();

        if (m_coroutineForPlayBgm != null)
        {
            StopCoroutine(m_coroutineForPlayBgm);
            m_coroutineForPlayBgm = null;
        }
    }

    /// <summary>
    /// 播放声音一次
    /// </summary>
    /// <param name="clipType"></param>
    /// <returns></returns>
    public AudioElement playClipOnceEffect(GameDeclare.EAudioClip clipType)
    {
        // Returns null when effects are off, so callers must check the result.
        if (m_isUseEffectAudio == false) return null;

        GameObject obj = new GameObject("AudioElement_" + clipType.ToString());
        AudioElement element = obj.AddComponent< AudioElement>();

        element.init(m_audioClips[(int) clipType]);
        element.play(false, 1);
        // Parented under the manager; the element destroys itself after one clip length.
        obj.transform.parent = this.transform;
        return element;
    }

    /// <summary>
    /// 播放声音一次
    /// </summary>
    /// <param name="clipType">音频枚举</param>
    /// <param name="time">播放时间</param>
    public void playClipOnceEffectTime(GameDeclare.EAudioClip clipType,float time)
    {
        if (m_isUseEffectAudio == false) return;

        GameObject obj = new GameObject("AudioElement_" + clipType.ToString());
        AudioElement element = obj.AddComponent<AudioElement>();

        element.init(m_audioClips[(int)clipType]);
        element.playTime(time);
        obj.transform.parent = this.transform;
    }
    public void toggleMainAudio(GameDeclare.ESoundState state)
    {
        if (state == GameDeclare.ESoundState.e_open)
        {
            m_mainAudioSource.enabled = true;
            m_mainAudioSource.Play();
        }
        else
        {
            m_mainAudioSource.Stop();
            m_mainAudioSource.enabled = false;
        }
    }

    public void toggleEffectAudio(GameDeclare.ESoundState state)
    {
        if (state == GameDeclare.ESoundState.e_open)
        {
            m_isUseEffectAudio = true;
        }
        else
        {
            m_isUseEffectAudio = false;
            // Effects already playing are cut off by destroying every AudioElement found.
            AudioElement[] arr = FindObjectsOfType<AudioElement>();
            for (int i = 0; i < arr.Length; i++)
            {
                Destroy(arr[i].gameObject);
            }
        }
    }

    /// <summary>
    /// With a 30 s clip and interval 5, the track plays 30 s, is silent 5 s, then plays again. Each
    /// cycle starts a new coroutine and stores its handle, so stopClipLoopBgm stops the live one.
    /// </summary>
    private IEnumerator pauseAndIntervalPlayBgm(float clipLen, float interval)
    {
        yield return new WaitForSeconds(clipLen);
        m_mainAudioSource.Stop();
        yield return new WaitForSeconds(interval);
        m_mainAudioSource.Play();
        m_coroutineForPlayBgm = StartCoroutine(pauseAndIntervalPlayBgm(m_mainAudioSource.clip.length, interval));
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }

        Instance = this;
    }

	// Use this for initialization
	void Start ()
	{
        // Saved settings are applied here, after Awake has registered Instance.
        toggleMainAudio(PlayerData.getSoundSetting());
        toggleEffectAudio(PlayerData.getEffectSoundSetting());
    }
}
