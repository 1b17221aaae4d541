/*
 * Holds the state of one large glass in minigame 7: its screen centre, ID, scene objects for its
 * correct, incorrect and empty looks, a volume label, filled and target volumes, and the small
 * glasses placed in it.
 */
using System.Collections;
using UnityEngine;

public class Minigame7BigGlass {
    public const float WIDTH = 204;
    public const float HEIGHT = 338;

    // Belongs to the glass
    public float X;
    public float Y;
    public int ID;
    public GameObject gameObject;
    public GameObject notCorrectGameObject;
    public GameObject correctGameObject;
    public GameObject emptyGameObject;
    public TextMesh textVolume;
    public float filledVolume = 0;
    public float correctVolume = 0;
    public GameObject particleObject;

    // The small glasses that are in the glass
    public ArrayList SmallGlasses = new ArrayList();

    /// <summary>
    /// Builds a 204 by 338 box centred on X, Y, scales it, adjusts it for screen orientation and
    /// tests whether the position of finger 0 falls inside.
    /// </summary>
    public bool IsMouseOver() {
        Rect rect = new Rect((X - (WIDTH * 0.5f)) * Globals.SCALE_DOWN,
            (Y - (HEIGHT * 0.5f)) * Globals.SCALE_DOWN,
            WIDTH * Globals.SCALE_DOWN,
            HEIGHT * Globals.SCALE_DOWN);

        Rect newRect = Globals.GetOrientationRect(rect);
        Vector3 newVector = new Vector3(FingerGestures.GetFinger(0).Position.x, FingerGestures.GetFinger(0).Position.y);
        if (newRect.Contains(newVector)) {
            return true;
        }

        return false;
    }
}
