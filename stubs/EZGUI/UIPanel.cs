// Stand-in for EZGUI's UIPanel: a panel of controls, shown or hidden by its transitions. Hiding turns off what is
// on in the panel; showing turns back on only that, so controls the game turned off stay off.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		if (mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack)
			Show(gameObject, true);
		else
			Hide(gameObject);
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
