// Stand-in for EZGUI's UIPanel: a panel of controls, shown or hidden by its transitions.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		gameObject.SetActiveRecursively(mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack);
	}
}
