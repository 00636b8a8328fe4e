/*
 * Turns the ordered waypoints into straight segments and maps a distance along the track to a
 * world point. init must run before any lookup; it also stores the total length in
 * GameGlobal.att_discPathLength.
 */
using System.Collections.Generic;
using GameDeclare;
using UnityEngine;

/// <summary>
/// The plates' track: straight segments through the scene's waypoints.
/// </summary>
public class DiscPath : MonoBehaviour
{
    public static DiscPath Instance = null;

    public List<Transform> m_wayPoints = new List<Transform>();

    private List<SegmentLine> m_lines = new List<SegmentLine>();

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    public void init()
    {
        // Cleared first so that a repeated init does not add the segments twice.
        m_lines.Clear();
        float len = 0;
        for (int i = 1; i < m_wayPoints.Count; i++)
        {
            SegmentLine line = new SegmentLine(m_wayPoints[i - 1].position, m_wayPoints[i].position);
            m_lines.Add(line);
            len += line.getLength_static();
        }
        GameGlobal.att_discPathLength = len;
    }

    // The point len along the track, the end point past its end.
    public Vector3 lerpPosByLen_static(float len)
    {
        foreach (SegmentLine line in m_lines)
        {
            // For example, with segments of 3 and 4 and len 5, the first segment is passed,
            // leaving 2, which lands halfway along the second.
            if (len <= line.getLength_static()) return line.lerpPosByTime(len / line.getLength_static());
            len -= line.getLength_static();
        }
        return m_lines[m_lines.Count - 1].m_endPoint;
    }
}
