// Stand-in for EZGUI's UIButton: a sprite button with a caption; the player presses it by calling its method.
using UnityEngine;

public class UIButton : SpriteRoot
{
	public string Text { get; set; } = string.Empty;
	public bool controlIsEnabled { get; set; } = true;
	public AudioSource soundOnClick;

	// frees the button's text mesh; the stand-in draws nothing, so nothing is held
	public void Delete()
	{
	}
}
