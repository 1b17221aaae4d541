/*
 * Tracks one 64-pixel tile of the minigame 8 rotation puzzle: its screen centre, its rotation in
 * quarter turns and its hover glow object. The screen script sets a random start rotation, calls
 * NextRotation on a click while animateRotation is idle, and calls IsMouseOver every frame.
 */
using UnityEngine;

public class Minigame8Piece {
    public const float WIDTH = 64;
    public const float HEIGHT = 64;

    public float X;
    public float Y;
    public float Rotation;
    public GameObject gameObject;
    public GameObject gameObjectMO;
    public AnimateRotation animateRotation = null;

    public void SetRandomRotation() {
        // Random.Range with int bounds excludes 3, so a tile starts at 90, 180 or 270 degrees and
        // is never already upright.
        switch (Random.Range(0, 3)) {
            case 0:
                Rotation = 90;
                break;
            case 1:
                Rotation = 180;
                break;
            case 2:
                Rotation = 270;
                break;
        }

        gameObject.transform.localEulerAngles = new Vector3(0, 0, Rotation);
    }

    public void NextRotation() {
        switch ((int)Rotation) {
            case 0:
                Rotation = 90;
                break;
            case 90:
                Rotation = 180;
                break;
            case 180:
                Rotation = 270;
                break;
            case 270:
                Rotation = 0;
                break;
        }

        // Create animation
        animateRotation = AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -90), EZAnimation.linear, .25f, 0f, null, null);

        GameObject goPanelMinigame = GameObject.Find("PanelMinigame");
        EZAnimation.CompletionDelegate d = new EZAnimation.CompletionDelegate(RotationFinished);
        // Start and end are the same, so this only holds the tile at z -2 for the quarter second
        // of the turn; its completion callback RotationFinished then sets z to 4.
        AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - goPanelMinigame.transform.position.y, -2f),
            new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - goPanelMinigame.transform.position.y, -2f),
            EZAnimation.linear, .25f, 0f, null, d);
    }

    public bool IsMouseOver() {
        // X, Y are the tile centre, so subtracting half the 64-pixel size gives the corner; x also
        // gets the resolution offset before scaling.
        Rect rect = new Rect((X - 32 + Globals.GetResolutionOffset()) * Globals.SCALE_DOWN,
                             (Y - 32) * Globals.SCALE_DOWN,
                             WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);

        Rect newRect = Globals.GetOrientationRect(rect);
        Vector3 newVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if (newRect.Contains(newVector)) {
            return true;
        }

        return false;
    }

    public void RotationFinished(EZAnimation anim) {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 4f);
    }
}
