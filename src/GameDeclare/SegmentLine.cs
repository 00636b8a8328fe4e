/*
 * A straight segment between two points whose length is cached when it is built. getLength
 * recomputes from the public endpoints, while getLength_static returns the cached value, so the
 * two differ if a point is changed later.
 */
using UnityEngine;

namespace GameDeclare
{
    public class SegmentLine
    {
        public Vector3 m_startPoint = Vector3.zero;
        public Vector3 m_endPoint = Vector3.zero;
        public float m_len = 0;

        public SegmentLine(Vector3 start, Vector3 end)
        {
            m_startPoint = start;
            m_endPoint = end;
            m_len = getLength();
        }

        public float getLength()
        {
            return (m_endPoint - m_startPoint).magnitude;
        }
        
        public float getLength_static()
        {
            return m_len;
        }

        /// <summary>
        /// 根据时间获取当前的点的坐标
        /// </summary>
        public Vector3 lerpPosByTime(float time)
        {
            // Clamping pins out-of-range times to an end, e.g. 1.5 returns m_endPoint.
            time = Mathf.Clamp(time, 0f, 1f);
            return Vector3.Lerp(m_startPoint, m_endPoint, time);
        }

    }
}
