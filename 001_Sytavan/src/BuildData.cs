/*
 * Holds build settings as static fields: platform switches, output folders, build identifiers and
 * a development flag, all readable and writable without an instance.
 */
using UnityEngine;

public class BuildData
{
	/**** DEVELOPMENT BUILD FLAGS ********************/
	public const bool BuildServer = false;

	/// <summary>
	/// These three platform switches have no initializer, so they start false.
	/// </summary>
	public static bool buildWindows;
	public static bool buildOSX;
	public static bool buildWeb;
	
	public static bool buildAndroid = false;
	public static bool splitBinary = false;
	
	public static bool buildiPhone = false;

	public static string outputDirDev = string.Empty;
	public static string outputDirRelease = string.Empty;

	// Identifiers
	public static string buildNumber = string.Empty;
	public static string buildBranchName = string.Empty;
	public static string appName = "ForceBand";

	public static bool buildDevelopment = true;
}
