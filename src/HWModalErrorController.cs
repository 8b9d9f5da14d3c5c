using UnityEngine;
using UnityEngine.UI;
using Parse;
using LitJson;
/// <summary>
/// HW Modal error controller.
/// </summary>
public class HWModalErrorController : MonoBehaviour {

	private HWMultiplayerManager multiplayerManager;
	
	public Text title;
	public Text info;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		multiplayerManager = GameObject.Find("LorreDorMP").GetComponent<HWMultiplayerManager>();
	}
	
	/// <summary>
	/// Shows a modal error.
	/// </summary>
	public void Show() {
		// Show keeps the last title and text. Callers set both first, as ShowError and ShowInfo
		// do.
		this.gameObject.GetComponent<Visible>().SetVisible(true);
	}
	
	/// <summary>
	/// Hides a modal error.
	/// </summary>
	public void Hide() {
		this.gameObject.GetComponent<Visible>().SetVisible(false);
	}
	
	/// <summary>
	/// Sets the title of a modal error.
	/// </summary>
	/// <param name="t">title</param>
	public void SetTitle(string t) {
		title.text = t;
	}
	
	/// <summary>
	/// Sets the message of a modal error.
	/// </summary>
	/// <param name="info">message</param>
	public void SetInfo(string info) {
		// "this." is needed because the parameter hides the field of the same name.
		this.info.text = info;
	}
}
