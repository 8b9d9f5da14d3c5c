/*
 * Static session id and key; Send adds both to every request.
 */
using UnityEngine;

public class NetworkData {
	public static int id = -1;
	public static string key = string.Empty;
	
}
