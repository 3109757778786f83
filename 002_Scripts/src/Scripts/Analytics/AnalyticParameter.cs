/*
 * A key and value string pair, marked Serializable so serializers honoring that attribute can
 * store it.
 */
using System;

namespace Scripts.Analytics
{
    [Serializable]
    public struct AnalyticParameter
    {
        public string ParameterKey;
        public string ParameterValue;
    }
}
