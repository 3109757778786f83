/*
 * Scans through the shared ToyBox instance for toys whose names begin with a fixed prefix, and
 * raises RobotFound when one is discovered. The filter is set once in the constructor. The
 * discovery handler stops the scan right after raising the event, so StartScanning must be called
 * again to look for another toy.
 */
using Sytavan;

namespace Connection
{
    public class RobotDetectionAdapter : IRobotDetectionAdapter
    {
        private ToyBox _toyBox;

        public RobotDetectionAdapter()
        {
            _toyBox = ToyBox.Instance;
            string[] robotName = {"BB-"};
            _toyBox.SetFilter(new NamePrefixToyFilter(robotName));
        }

        private bool ToyDiscoveredHandler(string name, sbyte rssi)
        {
            UnityEngine.Debug.Log("RobotDetectionAdapter + Found toy with name: " + name);

            if (RobotFound != null)
                RobotFound.Invoke(this, System.EventArgs.Empty);

            _toyBox.StopLookingForToys();
            return false;
        }

        public event System.EventHandler<System.EventArgs> RobotFound;

        public void StartScanning()
        {
            if (_toyBox != null)
                _toyBox.LookForToys(ToyDiscoveredHandler, 0f);
        }

        public void StopScanning()
        {
            if (_toyBox != null)
                _toyBox.StopLookingForToys();
        }
    }
}
