/*
 * An empty property attribute used to tag enum fields; it carries no data of its own.
 */
using UnityEngine;

namespace Utilities
{
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
