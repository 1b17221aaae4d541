/*
 * Handlers for the options panel. The check boxes flip Config's music and sound flags and the
 * sliders copy their values into Config; music changes go straight to the playing track when there
 * is one, sound changes go through Globals.SetAllButtonsClickSound. OK saves Config and brings in
 * the title's main panel, with a fade, or the game menu elsewhere.
 */
using UnityEngine;

public class PanelOptionsUI : MonoBehaviour 
{
	void ButtonOK()
	{
		Config.Save();
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		if (Application.loadedLevelName == Globals.UNITY_SCREEN_SCREENTITLE)
		{
			Globals.StartBlackBehindFade("BlackFadeObject", false, true, -1.0f, 0.0f, 0.6f, 8, 1.5f, 0.0f);
			UIPanelManager.BringIn("PanelMain");
		}
		else
			UIPanelManager.BringIn("PanelGameMenu");
	}
	
	void ButtonCredits()
	{
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		UIPanelManager.BringIn("PanelCredits");
	}
	
	// the check box has toggled itself: follow it
	void CheckBoxMusic()
	{
		// Negating keeps flag and box in step only if the box showed Config.MusicOn when the panel
		// opened; a mismatch would stay inverted.
		Config.MusicOn = !Config.MusicOn;
		if (Admin.SoundCore.CurrentAudioMusic != null)
		{
			if (Config.MusicOn == true)
				Admin.SoundCore.CurrentAudioMusic.Play();
			else
				Admin.SoundCore.CurrentAudioMusic.Stop();
		}
	}
	
	void SliderMusic()
	{
		// The value is read from the object named SliderMusic, so the slider must keep that name
		// and be active when this runs.
		Config.MusicVolume = ((UISlider)GameObject.Find("SliderMusic").GetComponent("UISlider")).Value;
		if (Admin.SoundCore.CurrentAudioMusic != null)
			Admin.SoundCore.CurrentAudioMusic.volume = Config.MusicVolume;
	}
	
	void CheckBoxSound()
	{
		Config.SoundOn = !Config.SoundOn;
		Globals.SetAllButtonsClickSound();
	}
	
	void SliderSound()
	{
		Config.SoundVolume = ((UISlider)GameObject.Find("SliderSound").GetComponent("UISlider")).Value;
		Globals.SetAllButtonsClickSound();
	}
}
