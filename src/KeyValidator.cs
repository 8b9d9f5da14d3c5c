/*
 * Formats a key as it is typed. Unity passes each character through Validate, which inserts dashes
 * between five-character groups and uppercases letters.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class KeyValidator : MonoBehaviour {

	InputField field;

	// Use this for initialization
	void Start () 
	{
		field = GetComponent<InputField>();    
		field.onValidateInput += Validate;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable()
	{
		field.onValidateInput -= Validate;
	}

	public char Validate(string text, int index, char crtChar)
	{
		// If the text already holds 5, 11, 17 or 23 characters, the typed character is replaced by
		// a dash. A full key is therefore 29 characters long.
		if ((text.Length == 5) || (text.Length == 11) || (text.Length == 17) || (text.Length == 23))
			return '-';
		if (crtChar >= '0' && crtChar <= '9')
			return crtChar;
		return System.Char.ToUpper(crtChar);
	}
}
