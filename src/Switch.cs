/*
 * Holds up and down sprite renderers and sprite arrays; no behaviour.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public SpriteRenderer upSprite;
    public SpriteRenderer dowunSprite;

    public Sprite[] upSprites;
    public Sprite[] downSprites;
}
