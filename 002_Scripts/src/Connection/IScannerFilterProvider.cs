/*
 * Supplies the toy filter used for scanning, plus a write-only flag that forces proximity
 * filtering.
 */
using Sytavan;

namespace Connection
{
    public interface IScannerFilterProvider
    {
        IToyFilter GetScannerFilter();

        bool ForceProximityFilter { set; }
    }
}
