/*
 * Ends the run when the player enters this trigger: the bubbles play, and index 6 or more gives
 * Pause (revive chance) while less gives Over.
 */
using UnityEngine;

namespace MODE_TWO
{
    public class PlaneController : MonoBehaviour
    {
        #region 单例
        public static PlaneController Instance;

       private void Awake()
        {
            Instance = this;
        }
        #endregion

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                GameManager.Instance.playParticle(true);

                if (GameManager.Instance.index >= 6)
                {
                    GameState.state = GameState.State.Pause;
                    AudioManager.Instance.overSoundPlay();
                }
                else
                {
                    GameState.state = GameState.State.Over;
                    AudioManager.Instance.overSoundPlay();
                }
            }
        }
    }
}
