/*
 * Handles the quit dialog: yes closes the application, and the X button hides the panel with a
 * click sound.
 */
using UnityEngine;

namespace MODE_TWO
{
    public class QuitPanelController : MonoBehaviour
    {
        #region 单例
        public static QuitPanelController Instance;

        private void Awake()
        {
            Instance = this;
        }
        #endregion

        public void onYesBtnClk()
        {
            Application.Quit();
        }

        public void onXBtnClk()
        {
            UIManager.Instance.hideQuitPanel();
            AudioManager.Instance.btnClkSoundPlay();
        }
    }
}
