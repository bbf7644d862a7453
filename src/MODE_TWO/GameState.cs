/*
 * Holds MODE_TWO's single shared game phase in a static field that other scripts read and set.
 */
namespace MODE_TWO {
    public class GameState
    {
        public enum State
        {
            Empty,
            Play,
            Pause,
            Over
        }
        public static State state;
    }
}
