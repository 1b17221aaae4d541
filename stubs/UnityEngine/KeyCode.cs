// Stand-in for UnityEngine.KeyCode: the keys the game reads (the host names them in its `key` command), and
// Backspace, which types '\b' into a text field.
namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8,
		Return = 13,
		Escape = 27,
		O = 111,
		W = 119,
		Z = 122,
		F1 = 282,
		F5 = 286,
		F6 = 287,
		F10 = 291,
		F12 = 293,
		LeftShift = 304,
		LeftControl = 306,
		Menu = 319
	}
}
