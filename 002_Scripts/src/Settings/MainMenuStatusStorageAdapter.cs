/*
 * Supplies the main menu keys and default masks to the shared adapter. It also forces the
 * DevOptions bit in each mask to match EnableDevOptions from SytavanProductionStateProvider as
 * soon as that mask is created, whatever was stored. MainMenuStatusStorageBehaviour offers the
 * same interface as a component, passing every call to its own lazily created adapter.
 */
using UnityEngine;

namespace Settings
{

public class MainMenuStatusStorageAdapter : AbstractMenuStatusStorageAdapter<MainMenuItemMask>
{
		protected override string UnlockStatusKey { get { return "MainMenuUnlockStatus"; } }
		protected override int UnlockStatusMaskDefaults { get { return 18; } }

		protected override string RevealStatusKey { get { return "MainMenuRevealStatus"; } }
		protected override int RevealStatusMaskDefaults { get { return 18; } }

		protected override void InitializedUnlockStatus () {
			// Runs once per adapter, from the UnlockStatus getter right after the mask is built.
			UnlockStatus.Set(MainMenuItemMask.DevOptions, SytavanProductionStateProvider.Instance.EnableDevOptions);
		}

		protected override void InitializedRevealStatus() {
			RevealStatus.Set(MainMenuItemMask.DevOptions, SytavanProductionStateProvider.Instance.EnableDevOptions);
		}
}	

internal class MainMenuStatusStorageBehaviour : MonoBehaviour, IMenuStatusStorage<MainMenuItemMask> {
	private MainMenuStatusStorageAdapter _adapter;
	private IMenuStatusStorage<MainMenuItemMask> Adapter {
		get {
			if (_adapter == null) {
				// Each behaviour instance builds and keeps its own adapter.
				_adapter = new MainMenuStatusStorageAdapter();
			}
			return _adapter;
		}
	}

	public int UnlockIntValue { get { return Adapter.UnlockIntValue; } }
	public int RevealIntValue { get { return Adapter.RevealIntValue; } }

	public bool IsUnlocked(MainMenuItemMask menuItem) {
		return Adapter.IsUnlocked(menuItem);
	}

	public void SetUnlocked(MainMenuItemMask menuItem, bool isUnlocked) {
		Adapter.SetUnlocked(menuItem, isUnlocked);
	}

	public bool WasRevealed(MainMenuItemMask menuItem) {
		return Adapter.WasRevealed(menuItem);
	}

	public void SetWasRevealed(MainMenuItemMask menuItem, bool wasRevealed) {
		Adapter.SetWasRevealed(menuItem, wasRevealed);
	}

	public void ResetToDefault() {
		Adapter.ResetToDefault();
	}

	public void UnlockEverything() {
		Adapter.UnlockEverything();
	}
}

}
