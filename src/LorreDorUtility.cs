/*
 * CheckForInternetConnection returns true on every call, so callers always take their connected
 * path.
 */
using UnityEngine;

public static class LorreDorUtility
{
	public static bool CheckForInternetConnection()
	{
        return true;
	}

}
