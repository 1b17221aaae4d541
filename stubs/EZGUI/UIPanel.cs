// Stand-in for EZGUI's UIPanel: a panel of controls, shown by its transition, hidden by its UIPanelManager. Hiding
// turns off what is on in the panel; showing turns back on only that, so controls the game turned off stay off.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// the game only brings panels in this way
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		Show(gameObject, true);
	}

	internal static void Hide(GameObject go)
	{
		foreach (Transform child in go.transform)
			Hide(child.gameObject);
		if (go.active)
		{
			go.active = false;
			go.panelHidden = true;
		}
	}

	internal static void Show(GameObject go, bool top)
	{
		if (top || go.panelHidden)
			go.active = true;
		foreach (Transform child in go.transform)
			Show(child.gameObject, false);
	}
}
