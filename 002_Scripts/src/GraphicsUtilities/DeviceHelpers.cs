/*
 * Static checks on the running environment and screen shape. IsDevicePowerful returns true only in
 * the editor.
 */
namespace GraphicsUtilities
{
    using UnityEngine;

	public static class DeviceHelpers
	{
		#region Public Methods

		public static bool IsDevicePowerful()
		{
			if(Application.isEditor)
			{
                return true;
			}

			return false;
		}

		public static bool IsFourThree()
		{
			// Landscape 4:3 gives 1.33 and passes, while 16:9 gives 1.78 and portrait 3:4 gives
			// 0.75, so both are rejected.
			float ratio = (float)Screen.width / (float)Screen.height;
			return ratio < 1.4 && ratio > 1.2;
		}

		#endregion
	}
}
