/*
 * Data for one torch: its particle object, lit state, bounds and particle position.
 */
using UnityEngine;

public class DarkTorch
{
    public GameObject Particle = null;

    public bool IsLit = false;
    public Rect bounds;

    public Vector3 particlePos;
}
