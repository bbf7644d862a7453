/*
 * Keeps the current game phase in one static field shared by scripts.
 */
using UnityEngine;

public class GameState  
{
	public enum State{
		Load = 0,
		Play = 1,
		Pause,
		Over
	}

	public static State state;

}
