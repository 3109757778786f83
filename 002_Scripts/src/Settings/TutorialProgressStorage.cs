/*
 * Implements IEnumMaskStorage for tutorial progress by passing each call to an EnumMaskStorage
 * built on first use. It uses the same key text and default value 2 that
 * TutorialMenuStatusStorageAdapter declares as constants for its unlock mask.
 */
using System;

namespace Settings
{

	public class TutorialProgressStorage : IEnumMaskStorage<TutorialProgressMask>
	{

		#region IEnumMaskStorage
		private EnumMaskStorage<TutorialProgressMask> _progress;
		private IEnumMaskStorage<TutorialProgressMask> Progress
		{
			get
			{
				if (_progress == null)
				{
					_progress = new EnumMaskStorage<TutorialProgressMask>("TutorialMenuUnlockStatus", 2);
				}
				return _progress;
			}
		}

		public int IntValue { get { return Progress.IntValue; } }

		public bool IsSet(TutorialProgressMask menuItem)
		{
			return Progress.IsSet(menuItem);
		}

		public void Set(TutorialProgressMask menuItem, bool isSet)
		{
			Progress.Set(menuItem, isSet);
		}

		public void ResetToDefault()
		{
			Progress.ResetToDefault();
		}

		public void SetAll()
		{
			Progress.SetAll();
		}
		#endregion IEnumMaskStorage
	}
}
