using UnityEngine;

/// <summary>
/// Static helpers that give fixed answers: major version 0, IsPro false, static batching on, and
/// SetActive forwarding to the GameObject.
/// </summary>
public class pbVersionBridge
{
	// Thanks to boo's aggressive static analysis, we need this bad code to allow UnityScript and C#
	// code to compile together.

	public static int GetMajorVersion() { return 0; }
	public static bool IsPro() { bool val = false; return val; }
	public static bool StaticBatchingEnabled(GameObject go) { return true; }
	public static void SetActive(GameObject go, bool isActive) { go.SetActive(isActive); }
}

public static class GameObjectExtensions
{
	/// <summary>
	/// Extension that forwards to the instance SetActive, so calls read the same either way.
	/// </summary>
	public static void SetActive(this GameObject go, bool isActive)
	{
		go.SetActive(isActive);
	}
}
