/*
 * Turns a parsed incoming sistr into a Response by looking its name up in a fixed table of
 * response types. Only sistrs of type 'r' are accepted. Any other type, or a name missing from the
 * table, is logged as an error and yields null. Toy calls MakeResponse for each 'r' sistr
 * addressed to it and raises ReceivedResponse only when the result is not null, so an unknown name
 * is dropped without an event.
 */
using System;
using System.Collections.Generic;

namespace Sytavan
{
    static internal class ResponseFactory
    {
        /// <summary>
        /// Keys are matched with InvariantCultureIgnoreCase, so "GetBatt" and "getbatt" both give
        /// GetBatteryInfo. Each name maps to exactly one type. Adding a second entry that differs
        /// only in casing throws when the class is first used, because the initializer calls Add. A
        /// response name must be listed here before MakeResponse can produce it.
        /// </summary>
        private static readonly IDictionary<string, Response.ResponseType> ResponseTypesForSistrNames = new Dictionary<string, Response.ResponseType>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "setplaymode", Response.ResponseType.SetPlayMode },
                { "sensor", Response.ResponseType.Sensor },
                { "enableplaymodeupdatenotification", Response.ResponseType.EnableSystemModeChangedNotification },
                { "enablegestureeventnotification", Response.ResponseType.EnableGestureEventNotification },
                { "enablepeerconnectioneventnotification", Response.ResponseType.EnablePeerConnectionEventNotification },
                { "raw", Response.ResponseType.Raw },
                { "fwgetversmainapp", Response.ResponseType.FirmwareGetVersion },
                { "getcurweap", Response.ResponseType.GetCurrentWeapon },
                { "getplayunlockm", Response.ResponseType.GetPlayUnlockModes },
                { "getholocounts", Response.ResponseType.GetHoloCounts },
                { "decholocount", Response.ResponseType.DecrementHolocronCount },
                { "clrholocount", Response.ResponseType.ClearHolocronCount },
                { "findholonow", Response.ResponseType.FindHolocronNow },
                { "enableforceaware", Response.ResponseType.EnableForceAwarenessEvents },
                { "setholocatrarity", Response.ResponseType.SetHolocronRarity },
                { "getangletoholo", Response.ResponseType.GetAngleToHolocron },
                { "getmacaddr", Response.ResponseType.GetMACAddress },
                { "getaudiovol", Response.ResponseType.GetAudioVolume },
                { "setaudiovol", Response.ResponseType.SetAudioVolume },
                { "getbattstate", Response.ResponseType.GetBatteryState },
                { "getbattvolt", Response.ResponseType.GetBatteryVoltage },
                { "getbatt", Response.ResponseType.GetBatteryInfo },
                { "enablebattstatenotify", Response.ResponseType.EnableBatteryStateNotification },
                { "setplayunlockm", Response.ResponseType.SetPlayUnlockModes },
                { "enablemenuchangenotify", Response.ResponseType.EnableMenuItemChangedNotification },
                { "getusbstate", Response.ResponseType.GetUSBState },
                { "enablebtnevtnotify", Response.ResponseType.EnableButtonEventNotification },
                { "fwconfigwrite", Response.ResponseType.FirmwareConfigWrite },
                { "getpeerconnectionstate", Response.ResponseType.GetPeerConnectionState },
                { "getenabledweapm", Response.ResponseType.GetEnabledWeaponMask },
                { "setenabledweapm", Response.ResponseType.SetEnabledWeaponMask },
            };

        public static Response MakeResponse(SistrFactory.ParsedSistr parsedSistr)
        {
            // The type character is compared exactly, so 'R' is rejected here.
            if (parsedSistr.Type == 'r')
            {
                if (!ResponseTypesForSistrNames.ContainsKey(parsedSistr.Name))
                {
                    Debug.DLog.Error("Could not make a response, the name is not recognized: " + parsedSistr.Name);
                    return null;
                }

                // The parsed argument dictionary is passed to the Response as it is, without this
                // method inspecting any key or value.
                Response.ResponseType responseType = ResponseTypesForSistrNames[parsedSistr.Name];
                return new Response(responseType, parsedSistr.DataDictionary);
            }
            else
            {
                Debug.DLog.Error("Could not make a response, the type is not recognized: " + parsedSistr.Type);
            }

            return null;
        }
    }
}
