using UnityEngine;

/// <summary>
/// Base of the native ad managers of the menu, mode and pause screens.
/// </summary>
public class FBNativeAdManager : MonoBehaviour
{
}
