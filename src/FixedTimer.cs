using UnityEngine;

/// <summary>
/// A repeating timer on its own object: calls its function after the first delay, then every
/// cycle, from Update or FixedUpdate.
/// </summary>
public class FixedTimer : MonoBehaviour
{
    public enum ERunUpdatePlacement
    {
        e_update,
        e_fixedUpdate,
    }

    private System.Action m_func;
    private ERunUpdatePlacement m_placement;
    private float m_cycle;
    private float m_left;       // time to the next call
    private bool m_isRun = true;

    // A negative cycle repeats at the first delay.
    public static FixedTimer CreateFixedTimer(float first, System.Action func, ERunUpdatePlacement placement, string name, float cycle = -1)
    {
        FixedTimer timer = new GameObject(name).AddComponent<FixedTimer>();
        timer.m_left = first;
        timer.m_func = func;
        timer.m_placement = placement;
        timer.m_cycle = cycle < 0 ? first : cycle;
        return timer;
    }

    public float getCycle()
    {
        return m_cycle;
    }

    // Takes effect from the next call.
    public void setCycle(float cycle)
    {
        m_cycle = cycle;
    }

    // false pauses, true resumes.
    public void toggleTimerState(bool state)
    {
        m_isRun = state;
    }

    void Update()
    {
        if (m_placement == ERunUpdatePlacement.e_update) tick();
    }

    void FixedUpdate()
    {
        if (m_placement == ERunUpdatePlacement.e_fixedUpdate) tick();
    }

    private void tick()
    {
        if (!m_isRun) return;
        m_left -= Time.deltaTime;
        if (m_left > 0) return;
        m_left += m_cycle;
        m_func();
    }
}
