/*
 * Plays one subtitle. On its first Update it places and shows the shared text object, makes the
 * text transparent and starts a timer of Delay, then a 0.5 s fade in, Time minus 1 s of hold, and
 * a 0.5 s fade out. Later calls start each fade once when its phase begins, and return true when
 * the timer ends.
 */
using UnityEngine;

public class SubtitleText
{
    public string Text = string.Empty;
    public float Delay = 0f;
    public float Time = 0f;
    public Vector3 Position = Vector3.zero;
    private GameObject goText;
    private SpriteText spriteText;

    private Timer TheTimer = null;
    /// <summary>
    /// These flags make sure each fade starts only once, even though the phase stays the same for
    /// many frames.
    /// </summary>
    private bool startedFadeIn = false;
    private bool startedFadeOut = false;

    public SubtitleText(string theText, float theDelay, float theTime, GameObject theGoText, SpriteText theSpriteText, Vector3 thePosition)
    {
        Text = theText;
        Delay = theDelay;
        Time = theTime;
        Position = thePosition;
        goText = theGoText;
        spriteText = theSpriteText;
    }

    public bool Update()
    {
        if (TheTimer == null)
        {
            TheTimer = new Timer(Delay);
            TheTimer.AddPhase(0.5f);
            // Time covers the fade in, hold and fade out, so the whole entry lasts Delay + Time.
            // For example, a Time of 2 gives a 1 s hold, and a Time below 1 would make the hold
            // negative.
            TheTimer.AddPhase(Time - 1f);
            TheTimer.AddPhase(0.5f);
            TheTimer.Start();
            goText.transform.position = Position;
            goText.SetActiveRecursively(true);
            spriteText.SetColor(new Color(1f, 1f, 1f, 0));
            spriteText.Text = Text;
        }

        if (TheTimer != null)
        {
            TheTimer.Update();
            switch (TheTimer.CurrentPhase)
            {
                case 0: // Delay
                    break;
                case 1: // Fade sub title in
                    if (startedFadeIn == false)
                    {
                        startedFadeIn = true;
                        Globals.FadeTextAlphaOnAll(goText, 0f, 1f, TheTimer.GetCurrentPhaseLength(), 0f, new EZAnimation.Interpolator(EZAnimation.linear));
                    }
                    break;
                case 2: // Wait time
                    break;
                case 3: // Fade sub title out
                    if (startedFadeOut == false)
                    {
                        startedFadeOut = true;
                        Globals.FadeTextAlphaOnAll(goText, 1f, 0f, TheTimer.GetCurrentPhaseLength(), 0f, new EZAnimation.Interpolator(EZAnimation.linear));
                    }
                    break;
            }
            if (TheTimer.Finished == true)
            {
                return true;
            }
        }
        return false;
    }
}
