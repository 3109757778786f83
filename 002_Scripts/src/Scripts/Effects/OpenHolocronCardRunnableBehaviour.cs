/*
 * Opens a card info dialog for one card when the runnable is run.
 */
using Runnables;
using StaticData;
using UnityEngine;

namespace Scripts.Effects
{
  public class OpenHolocronCardRunnableBehaviour : AbstractRunnableBehaviour
  {
      private CardInfoModalDialogBehaviour _cardModalDialog;
      private ForceAwarenessCardDefinition _cardDef;
    public OpenHolocronCardRunnableBehaviour()
    {
    }

    /// <summary>
    /// This must be called before Run. Otherwise both fields are null and Run throws.
    /// </summary>
    public void InitRunnable(CardInfoModalDialogBehaviour cardDialog, ForceAwarenessCardDefinition cardDef)
    {
        _cardModalDialog = cardDialog;
        _cardDef = cardDef;
        Debug.LogError("Card runnable initialized");
    }

    public override void Run()
    {
        // Only the card's Id is passed to the dialog.
        _cardModalDialog.DisplayCardInfo(_cardDef.Id);
    }
  }
}
