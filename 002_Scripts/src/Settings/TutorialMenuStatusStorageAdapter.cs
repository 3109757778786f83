/*
 * Configures the shared adapter for tutorial progress with only an unlock mask, stored under
 * UNLOCK_STATUS_KEY with DEFAULT_MASK as its default. Because RevealStatusKey is null, no reveal
 * mask is ever made. WasRevealed follows the unlock bit, RevealIntValue equals UnlockIntValue, and
 * SetWasRevealed does nothing. TutorialMenuStatusStorageBehaviour is a component that passes every
 * IMenuStatusStorage call to a lazily created adapter of this type.
 */
namespace Settings
{
	public class TutorialMenuStatusStorageAdapter : AbstractMenuStatusStorageAdapter<TutorialProgressMask>
	{
		/// <summary>
		/// Public constants, so code outside the class can read the key and default.
		/// </summary>
		public const string UNLOCK_STATUS_KEY = "TutorialMenuUnlockStatus";
		public const int DEFAULT_MASK = 2;

		protected override string UnlockStatusKey { get { return UNLOCK_STATUS_KEY; } }
		protected override int UnlockStatusMaskDefaults { get { return DEFAULT_MASK; } }

		//This is for V2 Tutorial which doesn't have the unlocking implemented, using a per tutorial
		//flag to review.
		protected override string RevealStatusKey { get { return null; } }
		/// <summary>
		/// Never read while RevealStatusKey is null.
		/// </summary>
		protected override int RevealStatusMaskDefaults { get { return DEFAULT_MASK; } }
	}

    public class TutorialMenuStatusStorageBehaviour : UnityEngine.MonoBehaviour, IMenuStatusStorage<TutorialProgressMask> {
        private IMenuStatusStorage<TutorialProgressMask> _adapter;
        private IMenuStatusStorage<TutorialProgressMask> Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    // Built on first use; each behaviour holds its own adapter.
                    _adapter = new TutorialMenuStatusStorageAdapter();
                }
                return _adapter;
            }
        }

        public int UnlockIntValue{ get{ return Adapter.UnlockIntValue; }}
        public int RevealIntValue{ get{ return Adapter.RevealIntValue; }}

        public bool IsUnlocked(TutorialProgressMask menuItem)
        {
            return Adapter.IsUnlocked(menuItem);
        }
        public void ResetToDefault()
        {
            Adapter.ResetToDefault();
        }

        public void SetUnlocked(TutorialProgressMask menuItem, bool isUnlocked)
        {
            Adapter.SetUnlocked(menuItem, isUnlocked);
        }

        public void SetWasRevealed(TutorialProgressMask menuItem, bool wasRevealed)
        {
            Adapter.SetWasRevealed(menuItem, wasRevealed);
        }

        public void UnlockEverything()
        {
            Adapter.UnlockEverything();
        }

        public bool WasRevealed(TutorialProgressMask menuItem)
        {
            return Adapter.WasRevealed(menuItem);
        }
    }
}
