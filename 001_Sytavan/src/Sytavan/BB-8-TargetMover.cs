namespace Sytavan
{
    /// <summary>
    /// Defines the types of Sytavan Toys supported in this code
    /// </summary>
    public enum ToyType
    {
        /// <summary>
        /// Invalid Toy Type
        /// </summary>
        None,
        /// <summary>
        /// BB-8
        /// </summary>
        BB8,
        /// <summary>
        /// Force Band
        /// </summary>
        ForceBand,
        /// <summary>
        /// No summary is given for this member; it follows ForceBand, so its underlying value is
        /// one greater and inserting a member earlier would shift it.
        /// </summary>
        LMQ
    }
    /// <summary>
    /// The possible states for a Sytavan toy.
    /// </summary>
    public enum ToyState
    {
        /// <summary>
        /// Disconnected from the toy, base state
        /// </summary>
        Disconnected,
        /// <summary>
        /// In the process of connecting
        /// </summary>
        Connecting,
        /// <summary>
        /// Connected and ready for commands
        /// </summary>
        Connected,
        /// <summary>
        /// Failed to connect to the toy.
        /// </summary>
        FailedConnect,
        /// <summary>
        /// In the process of disconnecting.
        /// </summary>
        Disconnecting,
        /// <summary>
        /// The drive's main app is corrupt
        /// </summary>
        MainAppCorrupt
    }

    /// <summary>
    /// Keys used for arguments inside command, response and async messages. They are compared as
    /// exact text, so changing a value breaks the match with whatever sends or reads that key.
    /// </summary>
    public static class SistrArg
    {
        // Command/Response arguments
        public const string DiscoveryString = "ds";
        /// <summary>
        /// Paired with RawMotorMode values when building a rawmotor command.
        /// </summary>
        public const string Mode = "mode";
        public const string Enable = "enable";
        public const string Speed = "speed";
        public const string Filter = "filter";
        /// <summary>
        /// The name, prefixes and threshold keys go with the filter key; SistrValue holds the
        /// matching filter kinds such as prefix and proximity.
        /// </summary>
        public const string FilterName = "name";
        public const string FilterPrefixes = "prefixes";
        public const string FilterThreshold = "threshold";
        public const string State = "state";
        public const string Weapon = "weap";
        public const string Mask = "mask";
        public const string Volume = "vol";
        /// <summary>
        /// Plain and destination sector keys are separate strings, "sec" and "destsec", so a reply
        /// can carry both without a clash.
        /// </summary>
        public const string StartSector = "sec";
        public const string Pattern = "pat";
        public const string LoopTime = "loops";
        public const string Color = "rgb";
        public const string Priority = "priority";
        public const string Theta = "theta";
        public const string Phi = "phi";
        public const string XYZ = "xyz";

        // Async arguments
        public const string Category = "cat";
        /// <summary>
        /// The Category, Event and NameVals keys come back in async messages instead of being sent
        /// in commands.
        /// </summary>
        public const string Event = "event";
        public const string NameVals = "namevals";
        /// <summary>
        /// Upload progress messages are matched to an upload manager by this id.
        /// </summary>
        public const string AudioUploaderId = "auid";
        public const string Progress = "progress";
        public const string Files = "files";
        public const string CurrentFile = "currentfile";
        public const string CurrentFileProgress = "currentfileprogress";
        /// <summary>
        /// The text here is "code", not "err"; "err" belongs to SistrValue.Error, which is a log
        /// level.
        /// </summary>
        public const string ErrorCode = "code";
        public const string Path = "path";
        public const string DestinationSector = "destsec";
        public const string Location = "loc";
        public const string All = "all";
        public const string Language = "lang";
        public const string Revision = "rev";

        public const string Locked = "locked";
        public const string Complete = "complete";

        /// <summary>
        /// Has no group comment; it is listed apart from both the command and the async sets.
        /// </summary>
        public const string Timeout = "timeout";
    }

    /// <summary>
    /// Message names. A name alone carries no direction; the leading SistrType character is what
    /// tells a command from a response or an async message with the same name.
    /// </summary>
    public static class SistrName
    {
        // Commands
        public const string SetPlayMode = "setplaymode";
        public const string Sensor = "sensor";
        /// <summary>
        /// SystemModeChanged, PeerConnectionEvent and UserInputGestureEvent are notification names,
        /// although they sit under the Commands heading.
        /// </summary>
        public const string SystemModeChanged = "systemmodechanged";
        public const string PeerConnectionEvent = "peerconnectionevent";
        public const string UserInputGestureEvent = "userinputgestureevent";
        /// <summary>
        /// The member says SystemModeChanged but the text says "playmode"; the text is what goes on
        /// the wire, so keep it as it stands.
        /// </summary>
        public const string EnableSystemModeChangedNotification = "enableplaymodeupdatenotification";
        public const string EnableGestureEventNotification = "enablegestureeventnotification";
        public const string EnablePeerConnectionEventNotification = "enablepeerconnectioneventnotification";

        public const string SetMaxSpeed = "setmaxspeed";
        public const string GetMaxSpeed = "getmaxspeed";
        public const string RawMotor = "rawmotor";
        public const string AnimateEyes = "animateeyes";
        public const string ExecuteAnimationProfile = "execanimationprofile";
        public const string AnimateSuspension = "animatesuspension";
        public const string AnimateMouth = "animatemouth";

        public const string SetAckermannSteeringParameters = "setackermannsteeringparameters";

        public const string Raw = "raw";
        /// <summary>
        /// The firmware version request asks for the main app's version, which ties in with
        /// ToyState.MainAppCorrupt.
        /// </summary>
        public const string FirmwareGetVersion = "fwgetversmainapp";
        public const string Drift = "drift";
        public const string FlipDriveEnable = "flipdrive";
        public const string AbsoluteSteer = "absyawsteer";
        public const string SetCurrentWeapon = "setcurweap";
        public const string GetCurrentWeapon = "getcurweap";
        public const string SetWeaponMask = "setenabledweapm";
        public const string GetWeaponMask = "getenabledweapm";
        public const string SetAimMode = "setaimmode";
        public const string GetPlayUnlockModes = "getplayunlockm";
        public const string SetPlayUnlockModes = "setplayunlockm";
        
        public const string EnableMenuItemChangedNotification = "enablemenuchangenotify";
        /// <summary>
        /// Paired with EnableMenuItemChangedNotification; these events are sent only after that
        /// command has enabled them.
        /// </summary>
        public const string MenuItemChanged = "menuitemchg";
        public const string EnableButtonEventNotification = "enablebtnevtnotify";
        public const string ButtonEvent = "buttonevent";

        public const string SetLED = "setled";
        public const string ReleaseLEDRequest = "releaseled";
        public const string PlayHapticPattern = "playhapticpat";

        public const string PlayAudioFile = "playaudiofile";
        public const string SetAudioVolume = "setaudiovol";
        public const string GetAudioVolume = "getaudiovol";

        public const string GetBatteryState = "getbattstate";
        public const string EnableBatteryStateNotification = "enablebattstatenotify";
        /// <summary>
        /// Arrives only after EnableBatteryStateNotification has turned it on.
        /// </summary>
        public const string BatteryStateChanged = "battstatechange";
        public const string GetBatteryInfo = "getbatt";
        public const string GetBatteryVoltage = "getbattvolt";

        public const string GetUSBState = "getusbstate";
        public const string GetPeerConnectionState = "getpeerconnectionstate";

        public const string GetHoloCounts = "getholocounts";
        public const string DecrementHolocronCount = "decholocount";
        public const string ClearHolocronCount = "clrholocount";
        public const string FindHolocronNow = "findholonow";
        public const string EnableForceAwarenessEvents = "enableforceaware";
        /// <summary>
        /// Arrives only after EnableForceAwarenessEvents has turned it on.
        /// </summary>
        public const string ForceAwarenessEvent = "forceawareevent";
        public const string SetHolocronRarity = "setholocatrarity";
        public const string GetAngleToHolocron = "getangletoholo";

        /// <summary>
        /// These four calls take a discovery string ("ds") from a ToyFound message and pull one
        /// field out of it.
        /// </summary>
        public const string GetNameFromDiscoveryString = "getnameds";
        public const string GetRssiFromDiscoveryString = "getrssids";
        public const string GetIdentifierFromDiscoveryString = "getidds";
        public const string GetTypeFromDiscoveryString = "gettypeds";

        public const string LookForToys = "lookfortoys";
        public const string StopLookForToys = "stoplookfortoys";
        public const string Disconnect = "disconnecttoy";

        public const string ToyFound = "toyfound";
        public const string ToyChangedState = "toychangedstate";

        /// <summary>
        /// Connecting is done by discovery string, so a toy has to be found by LookForToys before
        /// this call.
        /// </summary>
        public const string Connect = "connecttoyds";
        public const string SetFilter = "settoyfilter";

        public const string SetLogLevels = "setloglevs";

        public const string GetBuildId = "getbuildid";
        public const string GetBluetoothState = "getbthstate";

        /// <summary>
        /// Replies to firmware messages begin with SistrType.FirmwareUpdate instead of the usual
        /// response character.
        /// </summary>
        public const string FirmwareUpdate = "firmwareupdate";
        public const string FirmwareProgress = "firmwareprogress";
        public const string FirmwareStatus = "firmwarestatus";
        public const string FirmwareState = "firmwarestate";
        public const string FirmwareConfigWrite = "fwconfigwrite";
        public const string FirmwareConfigWriteComplete = "fwconfigwritecomplete";

        public const string GetMACAddress = "getmacaddr";
        public const string HeadLights = "headlights";
        public const string TailLights = "taillights";

        /// <summary>
        /// An upload manager has to be created before the audio upload calls and destroyed
        /// afterwards; those messages begin with SistrType.AudioUpload.
        /// </summary>
        public const string CreateUploadManager = "createupman";
        public const string DestroyUploadManager = "destroyupman";
        /// <summary>
        /// Short names such as "au" and "audone" are the exact wire text, so keep them as they are.
        /// </summary>
        public const string UploadAudio = "au";
        public const string UploadAudioComplete = "audone";
        public const string UploadAudioProgress = "auprog";
        public const string UploadAudioAdvancedProgress = "auadvancedprog";
        public const string UploadAudioFail = "aufail";
        public const string GetAudioInfo = "auinfo";
        public const string GetAudioInfoComplete = "auinfodone";
        public const string StartAudioUpload = "austartupload";
        public const string StartAudioUploadComplete = "austartuploadcomplete";
        public const string StopAudioUpload = "austopupload";
        public const string StopAudioUploadComplete = "austopuploadcomplete";
        public const string AudioSetHeaderComplete = "ausetheadercomplete";

        public const string CapacitiveTouchReceived = "captouch";

        public const string IdleAnimationsEnabled = "enableidle";
    }
    /// <summary>
    /// Contains string constants used when adding values to SistrValue SistrArgs.
    /// </summary>
    public static class SistrValue
    {
        // Filter Value constants
        public const string AnythingFilter = "any";
        /// <summary>
        /// Values for the filter key; a proximity filter also uses the threshold key.
        /// </summary>
        public const string NamePrefixFilter = "prefix";
        public const string ProximityFilter = "proximity";

        /// <summary>
        /// These log-level values are sent with SetLogLevels.
        /// </summary>
        public const string Verbose = "vrb";
        public const string Message = "msg";
        public const string Error = "err";
    }
    /// <summary>
    /// Contains type constants that are the start of all SistrArgs.
    /// </summary>
    public static class SistrType
    {
        /// <summary>
        /// Add this character to the start of all command strings
        /// </summary>
        public const char Command = 'c';
        /// <summary>
        /// Add this character to the start of all response strings.
        /// </summary>
        public const char Response = 'r';
        /// <summary>
        /// Add this character to the start of all async message strings.
        /// </summary>
        public const char Async = 'a';
        /// <summary>
        /// Add this character to the start of all bridge operation strings. A bridge operation message
        /// will be able to change the routing of commands within the sistr implementation. These operations
        /// pertain only to high-level API operations.
        /// </summary>
        public const char BridgeOperation = 'b';
        /// <summary>
        /// Add this character to the start of any response/async messages pertaining to a firmware
        /// update.
        /// </summary>
        public const char FirmwareUpdate = 'f';
        /// <summary>
        /// Add this character to the start of any SistrArgs related to audio uploading.
        /// </summary>
        public const char AudioUpload = 'x';
    }

    /// <summary>
    /// Describes implementation specific IToyFilters i.e ToyTypeFilter, ProximityFilters etc.
    /// </summary>
    public interface IToyFilter
    {
        /// <summary>
        /// Retrieves relevant IToyFilter data in 
        /// Key, Value pair form. These key values are appended to the SistrArg message that 
        /// "connecttoy" operation takes. 
        /// NOTE: Internal usage only.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IDictionary<string, string> GetDataDictionary();
    }

    /// <summary>
    /// What are the valid values for the "mode" parameter of a 'rawmotor' command?
    /// </summary>
    public enum RawMotorMode
    {
        /// <summary>
        /// The order sets the values Stop = 0, Forward = 1 and Reverse = 2. Reordering them changes
        /// the number sent if the mode is sent as a number.
        /// </summary>
        Stop,
        Forward,
        Reverse
    }

    /// <summary>
    /// Adds response and async events plus toy identity to a sender. The State property holds one
    /// of the ToyState values.
    /// </summary>
    public interface IToy : ISistrSender
    {        
        event System.EventHandler<ToyReceivedResponseEventArgs> ReceivedResponse;
        event System.EventHandler<ToyReceivedAsyncMessageEventArgs> ReceivedAsyncMessage;

        /// <summary>
        /// Name and Identifier probably come from the same discovery data that GetNameds and
        /// GetIdds read.
        /// </summary>
        string Name { get; }
        string Identifier { get; }
        ToyState State { get; }
    }
}
