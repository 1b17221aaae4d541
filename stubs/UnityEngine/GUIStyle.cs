// Stand-in for UnityEngine.GUIStyle: only held in fields (Admin.GameDialogStyle, GameHudObjectsStyle); nothing is read from it.
namespace UnityEngine
{
	public class GUIStyle
	{
	}
}
