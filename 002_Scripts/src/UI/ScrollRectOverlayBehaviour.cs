/*
 * Per-item overlay settings: the serialized index and overlay flag are read-only, while the
 * lock-offscreen flag and the runtime-only IsLocked can be changed.
 */
using UnityEngine;

namespace UI
{
	public class ScrollRectOverlayBehaviour : MonoBehaviour
	{
		public bool IsLocked { get; set; }

		[SerializeField]
		private int _index;

		[SerializeField]
		private bool _isOverlay;

		[SerializeField]
		private bool _shoulLockOffscreen;

		public int Index
		{
			get { return _index; }
		}

		public bool IsOverlay
		{
			get { return _isOverlay; }
		}

		public bool ShouldLockOffscreen
		{
			get { return _shoulLockOffscreen; }
			set { _shoulLockOffscreen = value; }
		}
	}
}
