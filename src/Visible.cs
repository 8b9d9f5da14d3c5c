using UnityEngine;

/// <summary>
/// Shows or hides a panel through its CanvasGroup; the panel stays active, so GameObject.Find
/// still finds it and its coroutines keep running.
/// </summary>
public class Visible : MonoBehaviour {

	public void SetVisible(bool visible) {
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.alpha = visible ? 1.0f : 0.0f;
		group.interactable = visible;
		group.blocksRaycasts = visible;
	}
}
