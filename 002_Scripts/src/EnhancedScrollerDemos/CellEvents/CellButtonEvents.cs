/*
 * Click callbacks for scroller cell buttons that carry either an integer or a text value.
 */
namespace EnhancedScrollerDemos.CellEvents
{
	public delegate void CellButtonIntegerClickedDelegate(int value);
	public delegate void CellButtonTextClickedDelegate(string value);
}
