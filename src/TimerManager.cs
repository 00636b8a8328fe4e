using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs delayed (and looping) calls on game time.
/// </summary>
public class TimerManager : MonoBehaviour
{
    public static TimerManager Instance = null;

    private List<Timer> m_timers = new List<Timer>();

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    public void AddTimer(float time, bool loop, int loopCount, Timer.TimerAction action, object[] param = null)
    {
        m_timers.Add(new Timer(time, loop, loopCount, action, param));
    }

    void Update()
    {
        // A copy, since an action may add timers.
        foreach (Timer timer in m_timers.ToArray())
        {
            if (timer.update(Time.deltaTime)) m_timers.Remove(timer);
        }
    }
}
