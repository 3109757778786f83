/*
 * Event payload that hands the name of an activated scene to handlers.
 */
using System;

namespace AppFlow
{
	public class SceneActivatedEventArgs : EventArgs
	{
		public string SceneName{
			get;
			set;
		}
	}
}
