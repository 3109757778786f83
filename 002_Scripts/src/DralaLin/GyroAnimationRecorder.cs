using System.IO;
using UnityEngine;

namespace DralaLin
{
	/// <summary>
	/// Drives targetObject from the device gyroscope and samples its rotation and position into
	/// curves, building an AnimationClip when recording stops.
	/// </summary>
	public class GyroAnimationRecorder : MonoBehaviour
	{
		// The target object to rotate and save animation data.
		public Transform targetObject;
		
		// The key to trigger animation recording start and to stop with saving the animation file.
		public KeyCode recordButton = KeyCode.R;
		
		// The key to trigger the activation/deactivation of the sensor data to the target object
		public KeyCode activateButton = KeyCode.G;
		
		// The assets path where animation will be saved, usually "Assets/". Leave blank if unsure.
		const string assetsPath = "Assets/";
		
		// The output animation file name
		public string animationFileName = "GyroAnimationClip";
		
		// It smoothens the animation.
		public float smoothness = 0.5f;
		
		// Animation will be compatible with legacy. Not recommended if your Unity version < 5.2
		public bool recordLegacyAnimations = false;
		
		Transform controllerObject;
		
		AnimationCurve translateCurveX, translateCurveY, translateCurveZ;
		AnimationCurve rotationCurveX, rotationCurveY, rotationCurveZ, rotationCurveW;
		
		bool isRecording = false;
		bool hasErrors = false;
		
		bool processRemoteData = false;

		float curveTime = 0;
		float smoothTime = 0;

		Gyroscope gyro;
		
		Quaternion originalRotation;
		
		Quaternion _rotationOffset;
		
		void Start ()
		{
			if (!targetObject)
			{
				Debug.LogWarning ("GyroAnimationRecorder.Start - target object is null - gyro recording will be disabled");
				// Only a missing target disables Update; the other early returns below leave
				// hasErrors false, so Update still runs with gyro or controllerObject unset.
				hasErrors = true;
				return;
			}

			if (recordButton == KeyCode.None)
			{
				Debug.LogWarning ("Record button is not defined!");
				return;
			}

			if (activateButton == KeyCode.None)
			{
				Debug.LogWarning ("Activate/deactivate gyro button is not defined!");
				return;
			}
			
			// Throws if this object or its first child has no children, so the null check below
			// only covers a destroyed child.
			controllerObject = this.transform.GetChild (0).GetChild (0);	// The first child of the first child of the GAR prefab in the scene

			if (controllerObject == null)
			{
				Debug.LogWarning ("Controller Object is missing! Did you mess up the Gyro Animation Recorder prefab?");
				return;
			}
			
			gyro = Input.gyro;
			gyro.enabled = true;
		}

		void Update ()
		{
			if (hasErrors)
				return;
			
			if (Input.GetKeyUp (activateButton))
			{
				SetProcessData (!processRemoteData);		// Toggle the processing of gyro data

				// Re-reads the attitude before taking the offset, so the target starts from its
				// current pose rather than jumping to the raw device rotation.
				controllerObject.localRotation = gyro.attitude * Quaternion.Euler(0f, 0f, 180f);
				
				// The inverse of the current controller rotation cancels it out, so the target
				// moves only by tilt made after activation.
				_rotationOffset = Quaternion.Inverse(controllerObject.rotation);
			}
			
			if (Input.GetKeyUp (recordButton))
			{
				isRecording = !isRecording;

				if (isRecording)
				{
					// Recording needs live gyro data, so starting a take also turns processing on.
					if (!processRemoteData)
						SetProcessData (true);

					Debug.Log ("Recording started...");

					rotationCurveX = new AnimationCurve();
					rotationCurveY = new AnimationCurve();
					rotationCurveZ = new AnimationCurve();
					rotationCurveW = new AnimationCurve();

					translateCurveX = new AnimationCurve();
					translateCurveY = new AnimationCurve();
					translateCurveZ = new AnimationCurve();

					// Each take starts its keys at time zero. smoothTime is not reset, so the
					// first key may come early.
					curveTime = 0f;
				}
				else
				{
					SaveAnimationClip ();
				}
			}
			
			// Both timers advance whenever data is processed, not only while recording.
			if (processRemoteData)
			{
				controllerObject.localRotation = gyro.attitude * Quaternion.Euler(0f, 0f, 180f);
				
				targetObject.localRotation = _rotationOffset * controllerObject.rotation;

				curveTime += Time.deltaTime;
				smoothTime += Time.deltaTime;

				if (isRecording)
				{
					// Samples at most once per smoothness seconds; with 0.5 a 3 second take gets
					// about six keys, and Unity interpolates between them.
					if (smoothTime >= smoothness)
					{
						// World rotation and position are stored, but the clip binds them to
						// localRotation and localPosition, so they only match when the target has
						// no transformed parent.
						rotationCurveX.AddKey(curveTime, targetObject.rotation.x);
						rotationCurveY.AddKey(curveTime, targetObject.rotation.y);
						rotationCurveZ.AddKey(curveTime, targetObject.rotation.z);
						rotationCurveW.AddKey(curveTime, targetObject.rotation.w);

						translateCurveX.AddKey(curveTime, targetObject.position.x);
						translateCurveY.AddKey(curveTime, targetObject.position.y);
						translateCurveZ.AddKey(curveTime, targetObject.position.z);

						smoothTime = 0;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first take number with no file of that name; with takes 0 and 1 on disk it
		/// returns 2.
		/// </summary>
		int GetNextClipID ()
		{
			int takeNumber = 0;
			
			while (File.Exists(assetsPath + animationFileName + takeNumber + ".anim"))
			{
				takeNumber++;
			}

			return takeNumber;
		}

		void SaveAnimationClip ()
		{
			Debug.Log ("Recording stopped...");

			AnimationClip ac = new AnimationClip();
			
			ac.legacy = recordLegacyAnimations;
			ac.SetCurve(string.Empty, typeof(Transform), "localRotation.x", rotationCurveX);
			ac.SetCurve(string.Empty, typeof(Transform), "localRotation.y", rotationCurveY);
			ac.SetCurve(string.Empty, typeof(Transform), "localRotation.z", rotationCurveZ);
			ac.SetCurve(string.Empty, typeof(Transform), "localRotation.w", rotationCurveW);

			ac.SetCurve(string.Empty, typeof(Transform), "localPosition.x", translateCurveX);
			ac.SetCurve(string.Empty, typeof(Transform), "localPosition.y", translateCurveY);
			ac.SetCurve(string.Empty, typeof(Transform), "localPosition.z", translateCurveZ);
			
			// The take number is used in the clip name and in the asset file name.
			ac.name = animationFileName + GetNextClipID ();
#if UNITY_EDITOR
			UnityEditor.AssetDatabase.CreateAsset (ac, assetsPath + ac.name + ".anim");
			UnityEditor.AssetDatabase.SaveAssets ();
#endif

			Debug.Log ("Animation clip saved as " + ac.name);
			
			isRecording = false;
		}
		
		void SetProcessData (bool activate)
		{
			// Turning on remembers the target's rotation so turning off can restore it, and aligns
			// this object with it.
			if (activate)
			{
				Debug.Log ("Processing gyro data started...");
				originalRotation = targetObject.rotation;
				this.transform.rotation = originalRotation;
				
				processRemoteData = true;
			}
			else
			{
				// Turning off during a take saves it first, so stopping the gyro never drops
				// recorded keys.
				if (isRecording)
					SaveAnimationClip ();
				
				Debug.Log ("Processing gyro data stopped...");
				targetObject.rotation = originalRotation;

				processRemoteData = false;
			}
		}
	}
}
