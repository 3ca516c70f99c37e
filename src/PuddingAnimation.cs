using UnityEngine;

/// <summary>
/// The treasure chest's image under the shine; TreasureCircleAnimation turns it on and off.
/// </summary>
public class PuddingAnimation : MonoBehaviour
{
}
