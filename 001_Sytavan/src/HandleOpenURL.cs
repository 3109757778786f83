/*
 * Declares only a delegate type for callbacks that receive an opened URL string.
 */
using UnityEngine;
using Sytavan;
using Sytavan.Debug;

public class HandleOpenURL
{
	public delegate void OnUrlOpenedDelegate(string url);
}
