/*
 * Spins the icon about the z axis at 180 degrees per second while isActivate is set, in the
 * opposite direction when isReverse is set.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class PortalAnimation : MonoBehaviour
{
    public bool isReverse = false;
    public Transform icon;
    public bool isActivate = true;

    void Update()
    {
        if (isActivate)
            icon.Rotate(isReverse ? Vector3.back : Vector3.forward, 180f * Time.deltaTime);
    }
}
