// Stand-in for the Unity engine's analytics (UnityEngine.Analytics): events are recorded, not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public class AnalyticsTracker : MonoBehaviour
    {
        public static readonly List<string> TriggeredEvents = new();
        public string eventName;
        public void TriggerEvent() => TriggeredEvents.Add(string.IsNullOrEmpty(eventName) ? gameObject.name : eventName);
    }
}
