/*
 * Draws three immediate-mode fields each frame, for a user name, a password masked with asterisks
 * and an e-mail address, and writes every edit straight back into the public strings.
 */
using UnityEngine;


public class GameSettingsGUI : MonoBehaviour {

	public string userName = "Monty";
	public string userPass = "Password";
    public string userMail = "E-mail@address.com";

    private GUIStyle myStyle = new GUIStyle();


	void OnGUI() {
        myStyle.fontSize = 20;
      
        GUI.depth = -1;

        userName = GUI.TextField(new Rect(420, 205, 180, 25), userName, 25);
        userPass = GUI.PasswordField(new Rect(420, 255, 180, 25), userPass, "*"[0]);
        userMail = GUI.TextField(new Rect(420, 305, 180, 25), userMail);


    }

   


}
