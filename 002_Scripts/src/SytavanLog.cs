/*
 * Builds dotted hierarchy names for logs by walking parents to the root, so Button under Panel
 * under Root gives "Root.Panel.Button"; components append their type.
 */
using UnityEngine;
	
	public static class SytavanLog
	{
		public static string GetNameHierarchy(this GameObject go)
		{
			string name = go.name;
			for (Transform transform = go.transform.parent; transform != null; transform = transform.parent)
			{
				name = transform.name + "." +  name;
			}
			return name;
		}
		
		public static string GetNameHierarchy(this MonoBehaviour mb)
		{
			return mb.gameObject.GetNameHierarchy() + "." + mb.GetType();
		}
	}
