/*
 * An empty component that Scenes uses for the ad tile prefab.
 */
using UnityEngine;

public class AdsImage : MonoBehaviour
{
}
