using UnityEngine;

/// <summary>
/// iOSSDK.cs
/// </summary>
public class iOSSDK 
{
}
