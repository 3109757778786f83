/*
 * Loads one asset of type T at a time from Resources under a folder prefix normalized in the
 * constructor; Load unloads the held asset before loading the next.
 */
using System;
using UnityEngine;

namespace Data
{
	public class SingleResourceLoader<T> where T : UnityEngine.Object
	{
		private T _resource;
		private string _persistentPath;
		public SingleResourceLoader(string persistentPath)
		{
			if(!string.IsNullOrEmpty(persistentPath))
			{
				// Backslashes become forward slashes and a trailing slash is added, so "Ui\\Icons"
				// becomes "Ui/Icons/" and Load can append the filename directly.
				persistentPath = persistentPath.Replace('\\', '/');
				if(!persistentPath.EndsWith("/"))
				{
					persistentPath = persistentPath + "/";
				}
				
			}
			_persistentPath = persistentPath;
		}
		/// <summary>
		/// Load the specified filename.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public T Load(string filename)
		{
			if(string.IsNullOrEmpty(filename))
			{
				return null;
			}
			Unload();
			string filepath = _persistentPath+filename;

			_resource = (UnityEngine.Resources.Load(filepath) as T);
			return _resource;
		}

		public void Unload()
		{
			if(_resource != null)
				UnityEngine.Resources.UnloadAsset(_resource);
		}

	}
}
