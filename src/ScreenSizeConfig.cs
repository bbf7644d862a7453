using UnityEngine;

/// <summary>
/// Screen sizes as GameData.GetScreenSize reports them: height over width, times 100.
/// </summary>
public class ScreenSizeConfig
{
	public enum ScreenSizeIndex
	{
		FIVE = 177,		//16:9
		SEVEN = 200		//18:9
	}
}
