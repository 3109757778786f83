/*
 * Keeps menu item flags of type MaskEnum in two EnumMaskStorage masks, one for unlocked and one
 * for revealed. Each mask is built on first use from a key and default given by a subclass. A null
 * or empty key leaves that mask absent. With no unlock mask every item reads as unlocked; with no
 * reveal mask, reveal reads follow the unlock mask. Writes to an absent mask are dropped.
 */
using System;

namespace Settings
{

public abstract class AbstractMenuStatusStorageAdapter<MaskEnum> : IMenuStatusStorage<MaskEnum> where MaskEnum : struct, IConvertible {
	private IEnumMaskStorage<MaskEnum> _unlockStatus;
	private IEnumMaskStorage<MaskEnum> _revealStatus;

	protected abstract string UnlockStatusKey { get; }
	protected abstract int UnlockStatusMaskDefaults { get; }

	protected abstract string RevealStatusKey { get; }
	protected abstract int RevealStatusMaskDefaults { get; }

	protected AbstractMenuStatusStorageAdapter() {
	}


	#region Storage Objects Props

	protected IEnumMaskStorage<MaskEnum> UnlockStatus {
		get {
			if (_unlockStatus == null && !string.IsNullOrEmpty(UnlockStatusKey)) {
				// The field is set before the hook runs, so a hook that reads UnlockStatus gets
				// this same object instead of building another.
				_unlockStatus = new EnumMaskStorage<MaskEnum>(UnlockStatusKey, UnlockStatusMaskDefaults);
				InitializedUnlockStatus();
			}
			return _unlockStatus;
		}
	}

	protected IEnumMaskStorage<MaskEnum> RevealStatus {
		get {
			if (_revealStatus == null && !string.IsNullOrEmpty(RevealStatusKey)) {
				// Same order as above: the store exists before InitializedRevealStatus can read
				// RevealStatus.
				_revealStatus = new EnumMaskStorage<MaskEnum>(RevealStatusKey, RevealStatusMaskDefaults);
				InitializedRevealStatus();
			}
			return _revealStatus;
		}
	}

	#endregion Storage Objects Props

	#region IMenuStatusStorage
	// With no unlock store every item counts as unlocked, so every bit is set.
	public int UnlockIntValue { get { return UnlockStatus == null ? -1 : UnlockStatus.IntValue; } }
	public int RevealIntValue { get { return RevealStatus == null ? UnlockIntValue : RevealStatus.IntValue; } }

	public bool IsUnlocked(MaskEnum menuItem) {
		return UnlockStatus == null || UnlockStatus.IsSet(menuItem);
	}

	public void SetUnlocked(MaskEnum menuItem, bool isUnlocked) {
		if (UnlockStatus != null) {
			UnlockStatus.Set(menuItem, isUnlocked);
		}
	}

	public bool WasRevealed(MaskEnum menuItem) {
		// Without a reveal mask, an item counts as revealed exactly when it is unlocked.
		return (RevealStatus == null && UnlockStatus.IsSet(menuItem)) || (RevealStatus != null && RevealStatus.IsSet(menuItem));
	}

	public void SetWasRevealed(MaskEnum menuItem, bool wasRevealed) {
		if (RevealStatus != null) {
			RevealStatus.Set(menuItem, wasRevealed);
		}
	}

	/// <summary>
	/// Each present mask returns to its own default. The initialization hooks do not run again
	/// here.
	/// </summary>
	public void ResetToDefault() {
		if (UnlockStatus != null) {
			UnlockStatus.ResetToDefault();
		}
		if (RevealStatus != null) {
			RevealStatus.ResetToDefault();
		}
	}

	public void UnlockEverything() {
		if (UnlockStatus != null) {
			UnlockStatus.SetAll();
		}
		if (RevealStatus != null) {
			RevealStatus.SetAll();
		}
	}
	#endregion IMenuStatusStorage

	//Subclasses that need additional setup (from non-standard data source etc) should use these functions
	protected virtual void InitializedUnlockStatus() {
	}
	protected virtual void InitializedRevealStatus() {
	}
}

}
