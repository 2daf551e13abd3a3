// Stand-in for the UI library's panel manager: its panels are its child objects, shown one at a time.
using UnityEngine;

public class UIPanelManager : MonoBehaviour {
	public enum MENU_DIRECTION {
		LEFT,
		FORWARD,
		BACKWARD
	}

	/// <summary>
	/// Shows the child panel of that name and hides the others; a name with no panel brings nothing in.
	/// </summary>
	public void BringIn(string panelName, MENU_DIRECTION direction) {
		if (transform.children.Exists(panel => panel.gameObject.name == panelName)) {
			foreach (Transform panel in transform.children) {
				panel.gameObject.SetActive(panel.gameObject.name == panelName);
			}
		}
	}

	public void Dismiss(MENU_DIRECTION direction) {
		foreach (Transform panel in transform.children) {
			panel.gameObject.SetActive(false);
		}
	}
}
