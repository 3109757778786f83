// Stand-in for the I2 Localization plug-in's LanguageSource component. The app only holds one in
// a serialized field and reads nothing from it; the terms themselves come from TermTable.
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSource : MonoBehaviour
    {
    }
}
