using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;
using Sytavan.Debug;

namespace Sytavan.Bridge
{
	/// <summary>
	/// Native bridge.
	/// </summary>
	public static class NativeBridge
	{
		#region Enums

		/// <summary>
		/// Log system type.
		/// </summary>
		public enum LogSystemType
		{
			Core,
			Sistr,
			Con,
			Btle,
			Spb,
			Init,
			All
		};
		
		/// <summary>
		/// Log system level.
		/// </summary>
		public enum LogSystemLevel
		{
			Off,
			Err,
			Msg,
			Vrb
		};
		
		#endregion
		
		#region Constants

		/// <summary>
		/// Name of the Dll.
		/// </summary>
		private const string DllName = "core";
		
		#endregion
		
		#region Declares

		[DllImport (DllName, EntryPoint="SCB_SDKInit")]
		private static extern int SCB_SDKInit();
		
		[DllImport (DllName, EntryPoint="SCB_SDKFinal")]
		private static extern void SCB_SDKFinal();
		
		[DllImport (DllName, EntryPoint="SCB_registerReceivedSistrCallback")]
		private static extern void SCB_registerReceivedSistrCallback(SistrReceivedHandler callback);
		
		[DllImport (DllName, EntryPoint="SCB_unregisterReceivedSistrCallback")]
		private static extern void SCB_unregisterReceivedSistrCallback(SistrReceivedHandler callback);

		[DllImport (DllName, EntryPoint="SCB_createToy")]
		private static extern int SCB_createToy(out IntPtr outToy);
		
		[DllImport (DllName, EntryPoint="SCB_destroyToy")]
		private static extern void SCB_destroyToy(IntPtr toy);

		[DllImport (DllName, EntryPoint="SCB_sendSistr")]
		private static extern int SCB_sendSistr(IntPtr sistrObject, string sistr, out IntPtr outString, out int outStringLength);

		[DllImport (DllName, EntryPoint="SCB_freeOutData")]
		private static extern int SCB_freeOutData(IntPtr outData);
		
		#endregion
		
		#region Fields

		/// <summary>
		/// The initialized flag.
		/// </summary>
		private static bool _initialized = false;
		
		/// <summary>
		/// The event queue.
		/// </summary>
		private static UnityEventQueue _eventQueue;

		/// <summary>
		/// The callback handed to the native library, kept alive while it is registered.
		/// </summary>
		private static readonly SistrReceivedHandler SistrReceivedCallback = SistrReceived;
		
		#endregion
		
		#region Events

		/// <summary>
		/// Occurs when we receive a native sistr.
		/// </summary>
		public static event EventHandler<ReceivedSistrEventArgs> ReceivedSistr;

		#endregion

		#region Methods

		/// <summary>
		/// Init this instance.
		/// </summary>
		public static void Init()
		{
			if (_initialized)
				return;
			
			_initialized = true;
			
			SCB_SDKInit();
			
			_eventQueue = UnityEventQueue.Instance;
			_eventQueue.AppExiting += EventQueue_AppExiting;
			
			SCB_registerReceivedSistrCallback(SistrReceivedCallback);

		#if UNITY_ANDROID
			using (var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var bridgeClass = new AndroidJavaClass("com.sytavan.core.Core"))
			{
				bridgeClass.CallStatic("prepareCore", currentActivity);
			}
		#endif
		}

		/// <summary>
		/// Sends the sistr to a null sistr object.
		/// </summary>
		/// <returns>The sistr.</returns>
		/// <param name="sistr">Sistr.</param>
		public static int SendSistr(string sistr)
		{
			string outData;

			return SendSistr(IntPtr.Zero, sistr, out outData);
		}

		/// <summary>
		/// Sends the sistr to a null sistr object.
		/// </summary>
		/// <returns>The sistr.</returns>
		/// <param name="sistr">Sistr.</param>
		/// <param name="outData">Out data.</param>
		public static int SendSistr(string sistr, out string outData)
		{
			return SendSistr(IntPtr.Zero, sistr, out outData);
		}
		
		/// <summary>
		/// Sends the sistr.
		/// </summary>
		/// <returns>The sistr.</returns>
		/// <param name="sistrObject">Sistr object.</param>
		/// <param name="sistr">Sistr.</param>
		public static int SendSistr(IntPtr sistrObject, string sistr)
		{
			string outData;

			return SendSistr(sistrObject, sistr, out outData);
		}

		/// <summary>
		/// Sends the sistr.
		/// </summary>
		/// <returns>The sistr.</returns>
		/// <param name="sistrObject">Sistr object.</param>
		/// <param name="sistr">Sistr.</param>
		/// <param name="outData">Out data.</param>
		public static int SendSistr(IntPtr sistrObject, string sistr, out string outData)
		{
			outData = null;

			if (!_initialized)
				return -1;

			DLog.LowLevel("Sending sistr: " + sistr);
			
			IntPtr outDataPtr;
			int outDataLength;

			int returnCode = SCB_sendSistr(sistrObject, sistr, out outDataPtr, out outDataLength);
			
			if(outDataLength > 0) 
			{
				outData = MarshalHelper.MarshalUTF8String(outDataPtr, outDataLength);

				SCB_freeOutData(outDataPtr);
			}
			
			return returnCode;
		}

		/// <summary>
		/// Sets the log level.
		/// </summary>
		/// <param name="systemType">System type.</param>
		/// <param name="systemLevel">System level.</param>
		public static void SetLogLevel(LogSystemType systemType, LogSystemLevel systemLevel)
		{
			var logLevels = new Dictionary<string, string>
			{
				{ systemType.ToString().ToLower(), systemLevel.ToString().ToLower() }
			};

			var sistr = SistrFactory.MakeSistr('b', "setloglevs", logLevels);

			SendSistr(IntPtr.Zero, sistr);
		}

		/// <summary>
		/// Creates the native toy.
		/// </summary>
		/// <returns>The native toy.</returns>
		/// <param name="outToy">Out toy.</param>
		public static int CreateNativeToy (out IntPtr outToy)
		{
			return SCB_createToy(out outToy);
		}

		/// <summary>
		/// Destroies the native toy.
		/// </summary>
		/// <param name="nativeToy">Native toy.</param>
		public static void DestroyNativeToy(IntPtr nativeToy)
		{
			SCB_destroyToy(nativeToy);
		}

		/// <summary>
		/// Names from disovery string.
		/// </summary>
		/// <returns>The from disovery string.</returns>
		/// <param name="ds">Ds.</param>
		public static string NameFromDiscoveryString(string ds)
		{
			string outName;
			var dict = new Dictionary<string, string>
			{
				{ "ds", ds }
			};
			var sistr = SistrFactory.MakeSistr('b', "getnameds", dict);

			var returnCode = SendSistr(IntPtr.Zero, sistr, out outName);
			if (returnCode < 0)
				return null;

			return outName;
		}

		/// <summary>
		/// Rssis from discovery string.
		/// </summary>
		/// <returns>The from discovery string.</returns>
		/// <param name="ds">Ds.</param>
		public static sbyte RssiFromDiscoveryString(string ds)
		{
			string outName;
			var dict = new Dictionary<string, string>
			{
				{ "ds", ds }
			};
			var sistr = SistrFactory.MakeSistr('b', "getrssids", dict);
			
			var returnCode = SendSistr(IntPtr.Zero, sistr, out outName);
			if (returnCode < 0)
				return sbyte.MinValue;
			
			return sbyte.Parse(outName);
		}

		/// <summary>
		/// Identifiers from discovery string.
		/// </summary>
		/// <returns>The from discovery string.</returns>
		/// <param name="ds">Ds.</param>
		public static string IdentifierFromDiscoveryString(string ds)
		{
			string outName;
			var dict = new Dictionary<string, string>
			{
				{ "ds", ds }
			};
			var sistr = SistrFactory.MakeSistr('b', "getidds", dict);
			
			var returnCode = SendSistr(IntPtr.Zero, sistr, out outName);
			if (returnCode < 0)
				return null;
			
			return outName;
		}

		/// <summary>
		/// Types from discovery string.
		/// </summary>
		/// <returns>The from discovery string.</returns>
		/// <param name="ds">Ds.</param>
		public static ToyType TypeFromDiscoveryString(string ds)
		{
			string outName;
			var dict = new Dictionary<string, string>
			{
				{ "ds", ds }
			};
			var sistr = SistrFactory.MakeSistr('b', "gettypeds", dict);
			
			var returnCode = SendSistr(IntPtr.Zero, sistr, out outName);
			if (returnCode < 0)
				return ToyType.None;
			
			return (ToyType)Int32.Parse(outName);
		}

		public static void ReadBuildId()
		{
			var sistr = SistrFactory.MakeSistr('b',"getbuildid");
			SendSistr(sistr);
		}

		public static void ReadBluetoothState()
		{
			var sistr = SistrFactory.MakeSistr('b',"getbthstate");
			SendSistr(sistr);
		}

		#endregion
		
		#region Private Methods
		
		private static void EventQueue_AppExiting(object sender, EventArgs e)
		{
			SCB_unregisterReceivedSistrCallback(SistrReceivedCallback);
			_eventQueue.AppExiting -= EventQueue_AppExiting;
			
			SCB_SDKFinal();
			
			_initialized = false;
		}
		
		/// <summary>
		/// Sistrs the received.
		/// </summary>
		/// <param name="sistrObject">Sistr object.</param>
		/// <param name="sistr">Sistr.</param>
		[MonoPInvokeCallback(typeof(SistrReceivedHandler))]
		private static void SistrReceived(IntPtr sistrObject, string sistr)
		{
			if(string.IsNullOrEmpty(sistr)) 
			{
				DLog.Warn("Error parsing sistr string. String is null or empty");
				return;
			}
			
			var parsedSistr = SistrFactory.ParseSistr(sistr);

			if (parsedSistr == null)
			{
				DLog.Warn("Error parsing sistr string. String = " + sistr);
				return;
			}

			// sistrs are received on a native thread so we need to wrap this event in a Unity Event Queue listener.
			UnityEventQueue.Instance.Enqueue(() =>
											 {
												 DLog.LowLevel("Received sistr: " + sistr);
												 
												 if (ReceivedSistr != null)
													ReceivedSistr(null /* static */, new ReceivedSistrEventArgs(sistrObject, parsedSistr));
											 });
		}

		#endregion

		#region Callbacks

		private delegate void SistrReceivedHandler(IntPtr sistrObject, string sistr);

		#endregion
	}
}
