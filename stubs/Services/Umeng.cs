// Stand-in for the Umeng analytics SDK: events are recorded, nothing is sent.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void Start() { }
        public static void SetLogEnabled(bool enabled) { }
        public static void Event(string eventId) { Events.Add(eventId); }
        public static void Event(string eventId, string value) { Events.Add(eventId + ":" + value); }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore = 1 }

        /// <summary>
        /// The source is not kept in the record; only cash and coin are.
        /// </summary>
        public static void Pay(double cash, PaySource source, double coin) { Events.Add("Pay:" + cash + ":" + coin); }
        public static void StartLevel(string level) { Events.Add("StartLevel:" + level); }
        public static void FailLevel(string level) { Events.Add("FailLevel:" + level); }
        public static void FinishLevel(string level) { Events.Add("FinishLevel:" + level); }
    }
}
