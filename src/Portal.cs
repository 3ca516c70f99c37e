/*
 * Declares an empty Unity component with no fields or behaviour.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
}
