/// <summary>
/// One call waiting in TimerManager: runs after m_time, and again every m_time while it loops
/// (loopCount calls in all, 0 for no end).
/// </summary>
public class Timer
{
    public delegate void TimerAction(object[] param);

    private float m_time;
    private float m_left;
    private bool m_loop;
    private int m_loopCount;
    private TimerAction m_action;
    private object[] m_param;

    public Timer(float time, bool loop, int loopCount, TimerAction action, object[] param)
    {
        m_time = m_left = time;
        m_loop = loop;
        m_loopCount = loopCount;
        m_action = action;
        m_param = param;
    }

    // Advances the timer; true once it is done.
    public bool update(float dt)
    {
        m_left -= dt;
        if (m_left > 0) return false;
        m_action(m_param);
        if (!m_loop || --m_loopCount == 0) return true;
        m_left += m_time;
        return false;
    }
}
