using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sytavan
{
	/// <summary>
	/// Represents a ForceBand, Star Wars Force Trainer.
	/// </summary>
	public class ForceBandToy : Toy, ISensorControlProvider
	{
		#region Types

		/// <summary>
		/// Holocron type.
		/// </summary>
		public enum HolocronType
		{
			Epic,
			Legendary,
			Rare,
			Uncommon,
			Common
		};

		/// <summary>
		/// AimMode.
		/// </summary>
		public enum AimMode
		{
			Normal,
			Expert
		};

		/// <summary>
		/// Weapon type.
		/// </summary>
		public enum Weapon
		{
			Blaster,
			Bowcaster,
			Saber,
			Rensaber,
			Baton,
			RaysStaff,
			Xwing,
			TieFighter,
			Falcon,
			/// <summary>
			/// No weapon is chosen.
			/// </summary>
			None
		};

		/// <summary>
		/// UI priority.
		/// </summary>
		public enum UIPriority
		{
			TestingOverride,
			UIAcknowledge,
			Connection,
			Power,
			Gameplay,
			DefaultPRI
		};
		
		/// <summary>
		/// System mode.
		/// </summary>
		public enum SystemMode
		{
			Initializing,
			Idle,
			Aiming,
			ForceDriving,
			Puppeteering,
			YawFollowing,
			FactoryTest,
			LifeTest,
			CombatTraining,
			ForceAwareness,
			MockSleep,
			OutOfBox,
			FactoryIdle,
			AppControl,
			Menu,
			Connecting,
			Disconnecting,
			Sleep,
			EasyAim,
			UnlockRequestMode,
			Unknown = 255
		};

		/// <summary>
		/// Play mode.
		/// </summary>
		public enum PlayMode
		{
			DroidControl,
			CombatTraining,
			ForceAwareness,
			UnlockModes,
			Sleep,
			/// <summary>
			/// The ranks that combat training unlocks.
			/// </summary>
			Novice,
			Gunner,
			Marksman,
			General,
			MastersTraining,
			/// <summary>
			/// No play mode has been reported yet.
			/// </summary>
			NotYetInitialized = 255
		};

		/// <summary>
		/// AudioPlaybackMode.
		/// </summary>
		public enum AudioPlaybackMode
		{
			Immediately,
			OnlyIfNotPlayingAnother,
			AfterCurrent
		};

		/// <summary>
		/// HapticPatternType
		/// </summary>
		public enum HapticPatternType
		{
			ShortBuzz,
			LongBuzz,
			Swelll
		};

		/// <summary>
		/// Holocron event types
		/// </summary>
		public enum HolocronEventTypes
		{
			LockedItem,
			GrabbedItem
		}

		/// <summary>
		/// Button event types
		/// </summary>
		public enum ButtonEventType
		{
			Cleared,
			HeldThroughClickTime,
			Click,
			HeldThroughShortHoldTime,
			ShortHold,
			HeldThroughLongHoldTime,
			LongHold
		}

		#endregion Types

		#region Properties
		
		private bool _gestureEventsEnabled;
		private bool _peerConnectionEventsEnabled;
		private bool _systemModeChangedEventsEnabled;
		private bool _menuItemsChangedEventsEnabled;
		private bool _buttonEventsEnabled;
		private bool _forceAwarenessEventsEnabled;
		private bool _batteryStateChangedEventsEnabled;
		/// <summary>
		/// Unknown until a mode is set; CleanUp resets it here so a reconnected toy never reports a
		/// stale mode.
		/// </summary>
		private SystemMode _mode = SystemMode.Unknown;

		/// <summary>
		/// Sensor Control object for the toy
		/// </summary>
		public SensorControl SensorControl { get; private set; }

		/// <summary>
		/// System mode of the ForceBand
		/// </summary>
		public SystemMode Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
				// The mode name is lower-cased with the invariant culture, so Initializing goes
				// out as "initializing" whatever the device locale. The field is updated before
				// the send, so Mode reflects the request, not a confirmed toy state.
				var paramList = new Dictionary<string, string> {{"mode", value.ToString().ToLowerInvariant()}};
				SendSistr(SistrFactory.MakeCommandSistr("setplaymode", paramList));
			}
		}

		/// <summary>
		/// Enables notification of force awareness mode events from the ForceBand.
		/// Setting this property sends the enableforceaware
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the ForceAwarenessEventReceived event will be invoked.
		/// </summary>
		public bool ForceAwarenessEventsEnabled
		{
			get
			{
				return _forceAwarenessEventsEnabled;
			}
			set
			{
				_forceAwarenessEventsEnabled = value;
				// Booleans go out as "1" or "0", not "true"/"false"; the same encoding is used by
				// every enable property below.
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enableforceaware", paramList));
			}
		}

		/// <summary>
		/// Enables notification of gesture events from ForceBand. Setting
		/// this property sends the enablegestureeventnotification
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the GestureEventReceived event will be invoked.
		/// </summary>
		public bool GestureEventsEnabled
		{
			get
			{
				return _gestureEventsEnabled;
			}
			set
			{
				_gestureEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enablegestureeventnotification", paramList));
			}
		}

		/// <summary>
		/// Enables notification of button events from ForceBand. Setting
		/// this property sends the enablebtnevtnotify
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the ButtonEventReceived event will be invoked.
		/// </summary>
		public bool ButtonEventsEnabled
		{
			get
			{
				return _buttonEventsEnabled;
			}
			set
			{
				_buttonEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enablebtnevtnotify", paramList));
			}
		}
		
		/// <summary>
		/// Enables notification of peer connection events from the ForceBand.
		/// Setting this property sends the enablepeerconnectioneventnotification
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the ConnectionChangedMacAddress event will be invoked.
		/// </summary>
		public bool PeerConnectionEventsEnabled
		{
			get
			{
				return _peerConnectionEventsEnabled;
			}
			set
			{
				_peerConnectionEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enablepeerconnectioneventnotification", paramList));
			}
		}
		
		/// <summary>
		/// Enables notification of system mode changed events from the ForceBand. Setting
		/// this property sends the enableplaymodeupdatenotification
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the SystemModeChangedEvent event will be invoked.
		/// </summary>
		public bool SystemModeChangedEventsEnabled
		{
			get
			{
				return _systemModeChangedEventsEnabled;
			}
			set
			{
				_systemModeChangedEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enableplaymodeupdatenotification", paramList));
			}
		}

		/// <summary>
		/// Enables notification of menu item changed events from the ForceBand. Setting
		/// this property sends the enablemenuchangenotify
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the MenuItemChangedEvent event will be invoked.
		/// </summary>
		public bool MenuItemChangedEventsEnabled
		{
			get
			{
				return _menuItemsChangedEventsEnabled;
			}
			set
			{
				_menuItemsChangedEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enablemenuchangenotify", paramList));
			}
		}

		/// <summary>
		/// Enables notification of battery state changed events from the ForceBand. Setting
		/// this property sends the enablebattstatenotify
		/// SISTR command to the toy. If an event is received and this property is true,
		/// the BatteryStateChangedEvent event will be invoked.
		/// </summary>
		public bool BatteryStateChangedEventsEnabled
		{
			get
			{
				return _batteryStateChangedEventsEnabled;
			}
			set
			{
				_batteryStateChangedEventsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", value ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("enablebattstatenotify", paramList));
			}
		}

		#endregion Properties

		#region Methods

		internal ForceBandToy(IntPtr nativeToy, string discoveryString) : base(nativeToy, discoveryString) {
			SensorControl = new SensorControl(this);
		}

		#region Speed control

		/// <summary>
		/// Sets the maximum speed along which the ForceBand can drive.
		/// The speed passed will be clamped into the valid range (0-1)
		/// </summary>
		/// <param name="speed"></param>
		public void SetMaxSpeed(float speed)
		{
			// cast is okay because it's already 0-1
			speed = Util.MathUtils.Clamp(speed, 0, 1);
			
			// After clamping, speed*255 lies in 0..255, so the byte cast cannot wrap; for example
			// 0.5 becomes 127 because the cast truncates.
			var paramList = new Dictionary<string, string> { { "speed", ((byte)(speed*255)).ToString() } };
			SendSistr(SistrFactory.MakeCommandSistr("setmaxspeed", paramList));
		}

		/// <summary>
		/// Requests from the ForceBand the max speed allowed.
		/// Sends the getmaxspeed SISTR Command
		/// </summary>
		public void ReadMaxSpeed()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getmaxspeed", null));
		}

		#endregion Speed control

		#region Weapon control

		/// <summary>
		/// Sets the current weapon type on the ForceBand to the passed value.
		/// </summary>
		/// <param name="newWeapon"></param>
		public void SetCurrentWeapon(Weapon newWeapon)
		{
			// Weapon names are sent lower-cased, so renaming an enum member changes the wire value
			// the toy receives.
			var paramList = new Dictionary<string, string> { { "weap", newWeapon.ToString().ToLower() } };
			SendSistr(SistrFactory.MakeCommandSistr("setcurweap", paramList));
		}

		/// <summary>
		/// Requests the current weapon on the ForceBand. Sends the getcurweap
		/// SISTR command.
		/// </summary>
		public void ReadCurrentWeapon()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getcurweap", null));
		}

		/// <summary>
		/// Sets the enabled weapon mask on the ForceBand to the values in the passed list.
		/// Also sets the current weapon to the passed value.
		/// </summary>
		/// <param name="activateWeapons">The weapons which the ForceBand is allowed to use.</param>
		/// <param name="curWeapon">The weapon the ForceBand is currently using.</param>
		public void SetEnabledWeaponMask(List<Weapon> activateWeapons, Weapon curWeapon)
		{
			var sb = new List<string>();
			foreach (var toAdd in activateWeapons)
			{
				sb.Add(toAdd.ToString().ToLower());
			}

			// The mask is a comma-joined list of lower-cased names, for example "blaster,saber";
			// an empty list sends an empty mask. The current weapon is sent alongside in the same
			// command.
			var paramList = new Dictionary<string, string> { { "mask", string.Join(",", sb.ToArray()) }, { "weap", curWeapon.ToString().ToLower() } };
			SendSistr(SistrFactory.MakeCommandSistr("setenabledweapm", paramList));
		}

		/// <summary>
		/// Requests from the ForceBand the weapon mask it has enabled.
		/// Sends the getenabledweapm SISTR command.
		/// </summary>
		public void GetEnabledWeaponMask()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getenabledweapm", null));
		}

		#endregion Weapon control

		#region Aim control

		/// <summary>
		/// Sets the aiming mode on the ForceBand to the passed mode.
		/// </summary>
		/// <param name="newAimMode">The new aiming mode for the ForceBand.</param>
		public void SetAimMode(AimMode newAimMode)
		{
			var paramList = new Dictionary<string, string> { { "mode", newAimMode.ToString().ToLower() } };
			SendSistr(SistrFactory.MakeCommandSistr("setaimmode", paramList));
		}

		#endregion Aim control

		#region Play modes

		/// <summary>
		/// Retrieves from the ForceBand the currently unlocked playmodes. Sends the
		/// getplayunlockm SISTR command.
		/// </summary>
		public void ReadPlayUnlockModeMask()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getplayunlockm", null));
		}

		/// <summary>
		/// Sets the unlocked play modes on the ForceBand to the passed modes.
		/// </summary>
		/// <param name="newModes">The new unlocked play modes for the ForceBand.</param>
		public void SetPlayUnlockModes(List<PlayMode> newModes)
		{
			var sb = new List<string>();
			foreach (var toAdd in newModes)
			{
				sb.Add(toAdd.ToString().ToLower());
			}
			
			// Same comma-joined, lower-cased encoding as the weapon mask; an empty list sends an
			// empty mask.
			var paramList = new Dictionary<string, string> { { "mask", string.Join(",", sb.ToArray()) } };
			SendSistr(SistrFactory.MakeCommandSistr("setplayunlockm", paramList));
		}

		#endregion Play modes

		#region Audio control

		/// <summary>
		/// Requests from the ForceBand the current audio volume. Sends the getaudiovol
		/// SISTR command.
		/// </summary>
		public void ReadAudioVolume()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getaudiovol", null));
		}

		/// <summary>
		/// Sets the audio volume of the ForceBand to the passed volume.
		/// </summary>
		/// <param name="newVolume">The new volume for audio playback.</param>
		public void SetAudioVolume(byte newVolume)
		{
			var paramList = new Dictionary<string, string> { { "vol", newVolume.ToString() } };
			SendSistr(SistrFactory.MakeCommandSistr("setaudiovol", paramList));
		}

		/// <summary>
		/// Plays the audio file on the ForceBand beginning at the passed sector
		/// and with the passed playback mode.
		/// </summary>
		/// <param name="startingSector">The sector of the file in which playback begins.</param>
		/// <param name="playbackMode">How the ForceBand should play the file relative to any current playback</param>
		public void PlayAudioFile(ushort startingSector, AudioPlaybackMode playbackMode)
		{
			// The sector is sent as its decimal value and the mode as the lower-cased enum name,
			// for example "afternext" style names such as "aftercurrent".
			var paramList = new Dictionary<string, string>
			{
				{ "sec", startingSector.ToString() },
				{ "mode", playbackMode.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("playaudiofile", paramList));
		}

		/// <summary>
		/// Releases the LED control request of the ForceBand to the Gameplay priority level
		/// </summary>
		public void ReleaseLEDRequest()
		{
			// The release always targets the Gameplay priority, matching the priority SetLED uses.
			var paramList = new Dictionary<string, string>
			{
				{ "priority", UIPriority.Gameplay.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("releaseled", paramList));
		}

		#endregion Audio control

		#region Haptic control

		/// <summary>
		/// Plays the haptic pattern on the ForceBand using the passed pattern
		/// and number of times to loop.
		/// </summary>
		/// <param name="pattern">The pattern type to play.</param>
		/// <param name="loopTimes">How many times to loop the pattern.</param>
		public void PlayHapticPattern(HapticPatternType pattern, ushort loopTimes)
		{
			// loopTimes is sent unchanged as a decimal string; this method applies no limit.
			var paramList = new Dictionary<string, string>
			{
				{ "pat", pattern.ToString().ToLower() },
				{ "loops", loopTimes.ToString() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("playhapticpat", paramList));
		}
		#endregion Haptic control

		#region Force Awareness

		/// <summary>
		/// Reads the holocron counts of the ForceBand. Sends the getholocounts
		/// SISTR command.
		/// </summary>
		public void ReadHoloCounts()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getholocounts", null));
		}

		/// <summary>
		/// Instructs the toy to immediately update its internal holocron map using the
		/// passed spherical coordinates for the holocron. Specify the approximate
		/// azimuth angle using the x (in degrees); use the y argument to specify the
		/// elevation angle (in degrees). z is the distance (radial path length) from
		/// the user to the position for the next hologram. z is in units of centimeters.
		/// This function will not work when the ForceBand is ForceDriving or in FA mode.
		/// If a holocron location is already set, this command will replace the existing location with the new location.
		/// </summary>
		/// <param name="x">The approximate azimuth angle in degrees.</param>
		/// <param name="y">The elevation angle in degrees.</param>
		/// <param name="z">The radial path length in centimenters</param>
		/// <param name="holocronType">The type of hologram to find at the location.</param>
		public void FindHolocronNow(float x, float y, float z, HolocronType holocronType)
		{
			// Invariant culture keeps the decimal point a dot, so a comma-decimal locale cannot
			// corrupt the comma-separated triple; for example (12.5, 30, 150) becomes
			// "12.5,30,150".
			var coordinates = new[] { x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture), z.ToString(CultureInfo.InvariantCulture) };
			var paramList = new Dictionary<string, string>
			{
				{ "xyz", string.Join(",", coordinates) },
				{ "cat", holocronType.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("findholonow", paramList));
		}

		/// <summary>
		/// Command to decrement the specified HCount category.
		/// </summary>
		/// <param name="holocronType">The type of hologram to decrement.</param>
		public void DecrementHolocronCount(HolocronType holocronType)
		{
			var paramList = new Dictionary<string, string>
			{
				{ "cat", holocronType.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("decholocount", paramList));
		}

		/// <summary>
		/// Command to clear the specified HCount category.
		/// </summary>
		/// <param name="holocronType">The type of hologram to clear.</param>
		public void ClearHolocronCount(HolocronType holocronType)
		{
			var paramList = new Dictionary<string, string>
			{
				{ "cat", holocronType.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("clrholocount", paramList));
		}

		/// <summary>
		/// Command to set holocron type rarities.
		/// </summary>
		/// <param name="rarityMap">The dictionary of holocron type and rarities.</param>
		public void SetHolocronRarities(Dictionary<HolocronType, ushort> rarityMap)
		{
			// Builds a flat name,value list, for example {Epic:5, Rare:20} becomes
			// "epic,5,rare,20". Entries follow dictionary enumeration order; an empty map sends an
			// empty string.
			var rarityString = string.Empty;
			foreach (var key in rarityMap.Keys)
			{
				// The separator is added only between pairs, so the string never starts with a
				// comma.
				if (!string.IsNullOrEmpty(rarityString))
				{
					rarityString += ",";
				}
				
				rarityString += key.ToString().ToLower() + "," + rarityMap[key];
			}

			var paramList = new Dictionary<string, string>
			{
				{ "namevals", rarityString }
			};
			SendSistr(SistrFactory.MakeCommandSistr("setholocatrarity", paramList));
		}

		/// <summary>
		/// Command to read angle for holocron.
		/// Requests the specifed angle to the nearest holocron. Sends the
		/// getangletoholo SISTR command
		/// </summary>
		public void ReadAngleToHolocron()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getangletoholo", null));
		}

		#endregion Force Awareness

		/// <summary>
		/// Saves the current in-memory configuration to the currently connected ForceBand.
		/// </summary>
		public void SaveFirmwareConfiguration()
		{
			SendSistr(SistrFactory.MakeCommandSistr("fwconfigwrite", null));
		}

		#region LED Control

		/// <summary>
		/// Sets the LED on the ForceBand using the passed R, G, B values and with the
		/// Gameplay UI priority level.
		/// </summary>
		/// <param name="r">The red value (0-255)</param>
		/// <param name="g">The green value (0-255)</param>
		/// <param name="b">The blue value (0-255)</param>
		public void SetLED(byte r, byte g, byte b)
		{
			// Each channel is sent as a decimal 0..255, for example "255,128,0".
			var coordinates = new[] { r.ToString(), g.ToString(), b.ToString() };
			var paramList = new Dictionary<string, string>
			{
				{ "rgb", string.Join(",", coordinates) },
				{ "priority", UIPriority.Gameplay.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("setled", paramList));
		}

		#endregion LED Control

		/// <summary>
		/// Retrieves the MAC address from the ForceBand.
		/// Sends the getmacaddr SISTR command to the ForceBand.
		/// </summary>
		public void ReadMACAddress()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getmacaddr", null));
		}

		#region Battery/Power Info

		/// <summary>
		/// Retrieves the current battery voltage of the ForceBand.
		/// </summary>
		public void ReadBatteryVoltage()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getbattvolt", null));
		}

		/// <summary>
		/// Retrieves the current battery information from the ForceBand.
		/// Sends the getbatt SISTR command to the ForceBand.
		/// </summary>
		public void ReadBatteryInfo()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getbatt", null));
		}

		/// <summary>
		/// Retrieves the current battery state of the ForceBand.
		/// Sends the getbattstate SISTR command to the ForceBand.
		/// Receipt of the GetBatteryState event will provide the BatteryStateChangedMessage event with the
		/// ReceivedPowerInfo event, if that event has a listener (delegate) associated with it.
		/// </summary>
		public void ReadBatteryState()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getbattstate", null));
		}

		/// <summary>
		/// Retrieves the current USB state of the ForceBand.
		/// Sends the getusbstate SISTR command to the ForceBand.
		/// If successful, a UsbStateRead event will be raised that can be handled.
		/// </summary>
		public void ReadUSBState()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getusbstate", null));
		}

		#endregion Battery/Power Info

		#region Peer Connection/MAC Address

		/// <summary>
		/// Retrieves the current peer connection state and MAC address of the ForceBand.
		/// Sends the getpeerconnectionstate SISTR command.
		/// </summary>
		public void ReadPeerConnectionState()
		{
			SendSistr(SistrFactory.MakeCommandSistr("getpeerconnectionstate", null));
		}

		#endregion Peer Connection/MAC Address

		/// <summary>
		/// Clears local flags and mode after the base cleanup; no commands are sent, so the toy
		/// itself is not told to disable anything.
		/// </summary>
		internal override void CleanUp()
		{
			base.CleanUp();

			_gestureEventsEnabled = false;
			_peerConnectionEventsEnabled = false;
			_systemModeChangedEventsEnabled = false;
			_mode = SystemMode.Unknown;
		}
		#endregion Methods
	}
}
