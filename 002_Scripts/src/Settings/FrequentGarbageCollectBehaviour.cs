using UnityEngine;

namespace Settings
{
    /// <summary>
    /// Runs a full garbage collection on every 30th frame, for example frames 30, 60 and 90.
    /// </summary>
    public class FrequentGarbageCollectBehaviour : MonoBehaviour {

    	// Update is called once per frame
    	void Update ()
        {
            if (Time.frameCount % 30 == 0)
            {
                System.GC.Collect();
            }
        }
    }
}
