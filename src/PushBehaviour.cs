/*
 * Keeps its object alive across scene loads. On start it subscribes the device to the "General"
 * Parse push channel and logs either the device token or a failure. The installation id is logged
 * straight away, before the subscription finishes.
 */
using UnityEngine;
using Parse;

public class PushBehaviour : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        ParsePush.ParsePushNotificationReceived += (sender, args) =>
        {
        };

        ParsePush.SubscribeAsync("General").ContinueWith(t =>
            {
                if (t.IsCanceled || t.IsFaulted)
                {
                    UnityEngine.Debug.Log("No Token (maybe the user rejected it)");
                }
                else
                {
                    UnityEngine.Debug.Log("The deviceToken is: " + ParseInstallation.CurrentInstallation.DeviceToken);
                }
            });
        
        UnityEngine.Debug.Log("Parse Install Id is: " + ParseInstallation.CurrentInstallation.InstallationId);
    }

}
