/*
 * Ties a hidden-object part to its particle object, an animation step number and the components
 * animating it.
 */
using UnityEngine;

public class HiddenObjectPartParticle
{
    public HiddenObjectPart hiddenObjectPart;
    public int animationPhase;
    public GameObject particle;
    public AnimatePosition animatePosition;
    public AnimateRotation animateRotation;
    public AnimateScale animateScale;
    public FadeSprite fadeSprite;
}
