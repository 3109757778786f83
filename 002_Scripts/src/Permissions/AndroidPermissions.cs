/*
 * Lists permissions as a plain enum numbered 0 to 28 in declaration order, with ReadCalendar as
 * the default.
 */
namespace Permissions
{
    /// <summary>
    /// Not a flags enum: OR-ing members yields another member, e.g. WriteCalendar (1) |
    /// ReadContacts (2) gives WriteContacts (3).
    /// </summary>
    public enum AndroidPermissions
    {
        ReadCalendar,
        WriteCalendar,
        ReadContacts,
        WriteContacts,
        GetAccounts,
        AccessFineLocation,
        AccessCoarseLocation,
        RecordAudio,
        Hone,
        ReadPhoneState,
        CallPhone,
        ReadCallLog,
        WriteCallLog,
        AddVoicemail,
        UseSip,
        ProcessOutgoingCalls,
        BodySensors,
        SendSms,
        ReceiveSms,
        ReadSms,
        ReceiveWapPush,
        ReceiveMms,
        ReadExternalStorage,
        WriteExternalStorage,
        AccessNetworkState,
        AccessWifiState,
        GetTasks,
        Internet,
        Camera
    }
}
