/*
 * Holds a picture's mesh colours as a public array, with no behaviour.
 */
using UnityEngine;

public class ColorsModifier : MonoBehaviour
{
    public Color[] meshColors;
}
