/*
 * Posts a form to the base url plus a path, adding the session id and key from NetworkData and the
 * client id and version. It waits up to timeout seconds and passes the callback a JsonData: a
 * {success: 0, error} object on timeout or transport error, the parsed response otherwise, or null
 * when the body is not valid JSON. Send is a coroutine and must be driven by StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class NetworkController : MonoBehaviour {
	public static string url = "https://multiplayer.example/";

	public static float timeout = 15.0f;

	/// <summary>
	/// Posts to the base url itself.
	/// </summary>
	public static IEnumerator Send(WWWForm form, NetworkCallback callback) {
		return Send(string.Empty, form, callback);
	}

	public static IEnumerator Send(string url, WWWForm form, NetworkCallback callback) {
		form.AddField ("id", NetworkData.id);
		form.AddField ("key", NetworkData.key);

		form.AddField ("clientid", HWMultiplayerManager.clientId);
		form.AddField ("clientversion", HWMultiplayerManager.clientVersion);

		float requestTime = 0.0f;

		WWW www = new WWW (NetworkController.url + url, form);

		// Elapsed time is the sum of frame deltas, checked once per frame, so the timeout is
		// measured in game frames' time.
		while (!www.isDone && requestTime < NetworkController.timeout) {
			requestTime += Time.deltaTime;

			yield return 0;
		}

		if (requestTime >= timeout) {
			JsonData networkError = new JsonData ();
			networkError ["success"] = 0;
			networkError ["error"] = "Network Timeout";

			Debug.LogError (networkError["error"]);

			www.Dispose ();

			callback (networkError);
			yield break;
		}

		if (!string.IsNullOrEmpty (www.error)) {
			JsonData networkError = new JsonData ();
			networkError ["success"] = 0;
			networkError ["error"] = www.error;

			Debug.LogError (networkError["error"]);

			www.Dispose ();

			callback (networkError);
			yield break;
		}

		try {
			Debug.Log ("Network Received: " + www.text);
			JsonData data = JsonMapper.ToObject (www.text);
			callback (data);
		} catch (JsonException e) {
			Debug.LogError ("Network Error: " + e);
			callback (null);
		}
		www.Dispose ();

	}
}
