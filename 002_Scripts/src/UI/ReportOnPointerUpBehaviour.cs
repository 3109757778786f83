/*
 * Reports on pointer up, but only when this GameObject has a Selectable that is interactable;
 * without a Selectable it never reports.
 */
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	public class ReportOnPointerUpBehaviour : AbstractMonitorBehaviour, IPointerUpHandler
	{
		public void OnPointerUp(PointerEventData eventData)
		{
			Selectable selectable = gameObject.GetComponent<Selectable>();

			if (selectable != null && selectable.interactable)
			{
				OnReported(System.EventArgs.Empty);
			}
		}
	}
}
