/*
 * Selection callbacks: one receives a boolean selected flag, and the other receives the chosen
 * cell view.
 */
namespace EnhancedScrollerDemos.SelectionDemo
{
	public delegate void SelectedChangedDelegate(bool val);
	public delegate void SelectedDelegate(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView);
}
