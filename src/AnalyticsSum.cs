using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsSum : MonoBehaviour
{
    public List<AnalyticsTracker> m_trackerList = new List<AnalyticsTracker>();

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    private void OnApplicationQuit()
    { 
        // Uses the AnalyticsTracker on this same object, not m_trackerList; the object must carry
        // one.
        gameObject.GetComponent<AnalyticsTracker>().TriggerEvent();
    }
}
