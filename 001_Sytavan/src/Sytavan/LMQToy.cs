using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sytavan
{
	public class LMQToy : Toy, IAbsoluteSteerable, IAckermannDrivable, ICapacitiveTouchController, IDriftable, IFilePlayer, IFlipDrivable, IHeadLightController, ILMQAnimatronicsController, IRawMotorDrivable, ISensorControlProvider, ITailLightController
	{
		#region Properties

		public event EventHandler<CapacitiveTouchReceivedEventArgs> CapacitiveTouchReceived;

		/// <summary>
		/// Maps the lower-case names in "captouch" replies to locations; any other name becomes
		/// Unknown.
		/// </summary>
		private static readonly IDictionary<string, CapacitiveTouchLocation> TouchLocationsForStrings = new Dictionary<string, CapacitiveTouchLocation> {
			{ "hood", CapacitiveTouchLocation.Hood },
			{ "ldoor", CapacitiveTouchLocation.LeftDoor },
			{ "rdoor", CapacitiveTouchLocation.RightDoor },
			{ "roof", CapacitiveTouchLocation.Roof },
			{ "trunk", CapacitiveTouchLocation.Trunk }
		};

		#endregion Properties

		#region Methods

		internal LMQToy(IntPtr nativeToy, string discoveryString) : base(nativeToy, discoveryString) {
			SensorControl = new SensorControl(this);
		}

		#region Lights

		public SensorControl SensorControl { get; set; }

		bool _headLightsEnabled;

		public bool HeadLightsEnabled {
			get {
				return _headLightsEnabled;
			}
			set {
				_headLightsEnabled = value;
				// Sent as "1" or "0"; the field is updated before the send.
				var paramList = new Dictionary<string, string> { { "enable", _headLightsEnabled ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("headlights", paramList));
			}
		}

		bool _tailLightsEnabled;

		public bool TailLightsEnabled {
			get {
				return _tailLightsEnabled;
			}
			set {
				_tailLightsEnabled = value;
				var paramList = new Dictionary<string, string> { { "enable", _tailLightsEnabled ? "1" : "0" } };
				SendSistr(SistrFactory.MakeCommandSistr("taillights", paramList));
			}
		}
		#endregion Lights

		#region Animations and animatronics

		public bool IdleAnimationsEnabled {
			set {
				// Unlike the light properties, this sends bool.ToString(), so the value is "True"
				// or "False".
				var paramList = new Dictionary<string, string> { { "enabled", value.ToString() } };
				SendSistr(SistrFactory.MakeCommandSistr("enableidle", paramList));
			}
		}

		/// <summary>
		/// The direct motor power functions can be used to drive the toy with higher fidelity
		/// than allowed by the standard power mode choices(full, one - third, scale, equalize).
		/// </summary>
		/// <param name="leftMode">The mode for the left motor.</param>
		/// <param name="leftPower">The power for the left motor (in the (0, 1) range).</param>
		/// <param name="rightMode">The mode for the right motor.</param>
		/// <param name="rightPower">The power for the right motor (in the (0, 1) range).</param>
		public void DriveWithRawMotors(RawMotorMode leftMode, float leftPower, RawMotorMode rightMode, float rightPower) {
			// Powers are clamped to 0..1 before sending; the other drive methods send values
			// unclamped.
			leftPower = Util.MathUtils.Clamp(leftPower, 0, 1);
			rightPower = Util.MathUtils.Clamp(rightPower, 0, 1);
			
			var paramList = new Dictionary<string, string>
			{
				{ "lmode", leftMode.ToString().ToLowerInvariant() },
				{ "rmode", rightMode.ToString().ToLowerInvariant() },
				{ "lpower", leftPower.ToString(CultureInfo.InvariantCulture) },
				{ "rpower", rightPower.ToString(CultureInfo.InvariantCulture) }
			};
			SendSistr(SistrFactory.MakeCommandSistr("rawmotor", paramList));
		}

		public void AnimateEyes(ushort leftX, byte leftY, ushort rightX, byte rightY, ushort duration) {
			var paramList = new Dictionary<string, string>
			{
				{ "leftX", leftX.ToString() },
				{ "leftY", leftY.ToString() },
				{ "rightX", rightX.ToString() },
				{ "rightY", rightY.ToString() },
				{ "duration", duration.ToString() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("animateeyes", paramList));
		}

		/// <summary>
		/// Executes the animation the specifed animation profile. The motor speeds used and
		/// how many times to play the animation are defined in a file called the animation
		/// profile.
		/// </summary>
		/// <param name="profile">The animation profile ID to use for playing the animation.</param>
		public void ExecuteAnimationProfile(byte profile) {
			var paramList = new Dictionary<string, string> { { "id", profile.ToString() } };
			SendSistr(SistrFactory.MakeCommandSistr("execanimationprofile", paramList));
		}

		public void AnimateSuspension(AnimationMotorMode leftMode, AnimationMotorMode rightMode, float leftAngle, float rightAngle, ushort duration) {
			var paramList = new Dictionary<string, string>
			{
				{ "lmode", leftMode.ToString().ToLowerInvariant() },
				{ "rmode", rightMode.ToString().ToLowerInvariant() },
				{ "langle", leftAngle.ToString(CultureInfo.InvariantCulture) },
				{ "rangle", rightAngle.ToString(CultureInfo.InvariantCulture) },
				{ "duration", duration.ToString() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("animatesuspension", paramList));
		}

		public void AnimateMouth(AnimationMotorMode motorMode, float angle, ushort duration)
		{
			var paramList = new Dictionary<string, string>
			{
				{ "mode", motorMode.ToString().ToLowerInvariant() },
				{ "angle", angle.ToString(CultureInfo.InvariantCulture) },
				{ "duration", duration.ToString() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("animatemouth", paramList));
		}
		#endregion Animations and animatronics

		#region Driving

		public void DriveAckermann(float steeringAngle, float speed) {
			var paramList = new Dictionary<string, string> { { "angle", steeringAngle.ToString(CultureInfo.InvariantCulture) }, { "speed", speed.ToString(CultureInfo.InvariantCulture) } };
			SendSistr(SistrFactory.MakeCommandSistr("setackermannsteeringparameters", paramList));
		}

		public void Drift(bool enableDrift) {
			var paramList = new Dictionary<string, string> { { "enable", enableDrift ? "1" : "0" } };
			SendSistr(SistrFactory.MakeCommandSistr("drift", paramList));
		}

		public void SteerAbsolute(float angle, float speed) {
			var paramList = new Dictionary<string, string> { { "angle", angle.ToString(CultureInfo.InvariantCulture) }, { "speed", speed.ToString(CultureInfo.InvariantCulture) } };
			SendSistr(SistrFactory.MakeCommandSistr("absyawsteer", paramList));
		}

		public void EnableFlipDrive(bool enable) {
			var paramList = new Dictionary<string, string> { { "enable", enable ? "1" : "0" } };
			SendSistr(SistrFactory.MakeCommandSistr("flipdrive", paramList));
		}
		#endregion Driving

		#region Sound Effects

		/// <summary>
		/// Playes the audio file on the LMQ beginning at the passed sector and with the passed playback mode.
		/// </summary>
		/// <param name="startingSector">The sector of the file in which playback begins.</param>
		/// <param name="playbackMode">How the LMQ should play the file relative to any current playback.</param>
		public void PlayAudioFile(ushort startingSector, ForceBandToy.AudioPlaybackMode playbackMode)
		{
			var paramList = new Dictionary<string, string>
			{
				{ "sec", startingSector.ToString() },
				{ "mode", playbackMode.ToString().ToLower() }
			};
			SendSistr(SistrFactory.MakeCommandSistr("playaudiofile", paramList));
		}

		#endregion Sound Effects

		protected override void HandleReceivedSistr(SistrFactory.ParsedSistr sistr) {
			// Nothing is parsed when no handler is attached. The "loc" key is read directly, so a
			// captouch reply without it throws.
			if (sistr.Name == "captouch" && CapacitiveTouchReceived != null) {
				var locStr = sistr.DataDictionary["loc"];
				var location = CapacitiveTouchLocation.Unknown;
				if (TouchLocationsForStrings.ContainsKey(locStr)) {
					location = TouchLocationsForStrings[locStr];
				}
				CapacitiveTouchReceived(this, new CapacitiveTouchReceivedEventArgs(location));
			}
		}

		#endregion Methods
	}
}
