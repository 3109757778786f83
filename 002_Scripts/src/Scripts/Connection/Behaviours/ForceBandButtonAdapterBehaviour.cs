using System;
using UnityEngine;

namespace Scripts.Connection.Behaviours
{
	/// <summary>
	/// Concrete Singleton behaviour for the ForceBandButtonAdapter
	/// </summary>
	public class ForceBandButtonAdapterBehaviour : SingletonBehaviour<ForceBandButtonAdapterBehaviour>
	{
        /// <summary>
        /// Event raised when the Pushbutton is pressed
        /// </summary>
		public event System.EventHandler<System.EventArgs> ForceBandButtonPressed;

		/// <summary>
		/// This holds the frame of the last handled press. The starting value -1 never matches a
		/// real frame count.
		/// </summary>
		private int _lastJumpFrame = -1;

        /// <summary>
        /// Raises the awake event.
        /// </summary>
		public override void Awake()
		{
			base.Awake();
		}

        /// <summary>
        /// Raises the GUI event and sends the ForceBandButtonPressed event if the jump button has been pressed
        /// </summary>
		private void OnGUI()
		{
			// OnGUI can run several times in one frame while GetButtonDown stays true for that
			// whole frame. The frame check makes one press raise the event only once.
			if(Input.GetButtonDown("Jump") && Time.frameCount != _lastJumpFrame)
			{
				_lastJumpFrame = Time.frameCount;
				Debug.Log("Jump pressed");
				if(ForceBandButtonPressed != null)
					ForceBandButtonPressed(this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// Sends the ForceBandButtonPressed event
        /// </summary>
		public void VirtualButtonPushed()
		{
			// This path skips the frame check, so several calls in one frame each raise the event.
			if(ForceBandButtonPressed != null)
				ForceBandButtonPressed(this, EventArgs.Empty);
		}
	}
}
