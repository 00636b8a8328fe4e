/*
 * Plays one clip on an AudioSource that it adds to its own object, then destroys that object after
 * a computed time. init must run before play or playTime; otherwise they log an error and return.
 * OnDestroy stops the source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioElement : MonoBehaviour
{
    private AudioSource m_audioSource;

    public void init(AudioClip audioClip)
    {
        m_audioSource = gameObject.AddComponent<AudioSource>();
        m_audioSource.playOnAwake = false;
        m_audioSource.clip = audioClip;
    }

    /// <summary>
    /// loopCount only matters when isLoop is true.
    /// </summary>
    public void play(bool isLoop, int loopCount)
    {
        if (m_audioSource == null)
        {
            Debug.LogError("m_audioSource == null");
            return;
        }
        if (m_audioSource.clip == null)
        {
            Debug.LogError("m_audioSource.clip == null");
            return;
        }

        m_audioSource.loop = isLoop;
        m_audioSource.Play();

        float lifeTime = 0;
        if (isLoop)
        {
            // A looping clip lives for its length times loopCount: a 2 s clip with loopCount 3 is
            // destroyed after 6 s. A non-looping clip lives for one length.
            lifeTime = m_audioSource.clip.length * loopCount;
        }
        else
        {
            lifeTime = m_audioSource.clip.length;
        }
        StartCoroutine(destorySelf(lifeTime));
    }
    /// <summary>
    /// 无限时间轮询 播放 自动销毁类型
    /// </summary>
    /// <param name="time"></param>
    public void playTime(float time)
    {
        if (m_audioSource == null)
        {
            Debug.LogError("m_audioSource == null");
            return;
        }
        if (m_audioSource.clip == null)
        {
            Debug.LogError("m_audioSource.clip == null");
            return;
        }

        // Loops with no count; the object is destroyed after time seconds, whatever the clip
        // length.
        m_audioSource.loop = true;
        m_audioSource.Play();
        StartCoroutine(destorySelf(time));
    }
    /// <summary>
    /// Stopping does not cancel the pending destroy coroutine.
    /// </summary>
    public void stop()
    {
        m_audioSource.Stop();
    }

    private IEnumerator destorySelf(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnDestroy()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
            m_audioSource = null;
        }
    }
}
