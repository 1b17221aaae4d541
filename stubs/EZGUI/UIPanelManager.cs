// Stand-in for EZGUI's UIPanelManager: shows one of its child panels (found by name) at a time; the panels under
// it when it wakes (the scene's and those the screen's Awake added) start hidden.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, Auto }
	public enum SHOW_MODE { BringInForward }

	public static UIPanelManager instance;

	public UIPanel CurrentPanel { get; private set; }

	private void Awake()
	{
		instance = this;
		foreach (Transform panel in transform)
			UIPanel.Hide(panel.gameObject);
	}

	// shows the child panel of that name and hides the current one
	public void BringIn(string panelName)
	{
		UIPanel panel = (UIPanel)transform.FindChild(panelName).gameObject.GetComponent("UIPanel");
		if (CurrentPanel != null && CurrentPanel != panel)
			UIPanel.Hide(CurrentPanel.gameObject);
		UIPanel.Show(panel.gameObject, true);
		CurrentPanel = panel;
	}

	public void Dismiss()
	{
		if (CurrentPanel != null)
			UIPanel.Hide(CurrentPanel.gameObject);
		CurrentPanel = null;
	}

	public void Dismiss(MENU_DIRECTION direction)
	{
		Dismiss();
	}

	// after panels were added or destroyed: forgets a current panel that no longer exists
	public void ScanChildren()
	{
		if (!CurrentPanel)
			CurrentPanel = null;
	}
}
