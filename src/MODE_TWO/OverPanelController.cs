/*
 * Shows the game over screen with score and best from PlayerPrefs. Both buttons, and Escape,
 * reload this mode's scene for the current language after 0.3 s. Retry stores RETRY_TWO as 1 so
 * ManController starts play at once; main menu stores 0 so the main panel appears instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class OverPanelController : MonoBehaviour
    {
        #region 单例
        public static OverPanelController Instance;

        private void Awake()
        {
            Instance = this;
            _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
            _bestNum = transform.Find("BestNum").GetComponent<Text>();

        }
        #endregion

        #region 变量声明
        public Text _scoreNum;
        public Text _bestNum;
        #endregion

        private void Update()
        {
            // Escape behaves like the main menu button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                onMainMenuBtnClk();
            }
        }

        #region 点击事件
        private void OnEnable()
        {
            UIState.state = UIState.State.OverUI;
            _bestNum.text = PlayerPrefs.GetInt("BEST", 0).ToString();
            _scoreNum.text = PlayerPrefs.GetInt("SCORE", 0).ToString();
        }

        /// <summary>
        /// 点击重新开始游戏按钮
        /// </summary>
        public void onRetryBtnClick()
        {
            UIManager.Instance.showLoad();
            // Set before the delayed load so the new scene's ManController reads it in Start.
            PlayerPrefs.SetInt("RETRY_TWO", 1);
            AudioManager.Instance.btnClkSoundPlay();

            if (GameData.isEnglish)
            {
                StartCoroutine(UIManager.Instance.DelayLoadScene(0.3f, "SCENE_MODE_TWO_EN"));
            }
            else
            {
                StartCoroutine(UIManager.Instance.DelayLoadScene(0.3f, "SCENE_MODE_TWO_CN"));
            }
        }

        /// <summary>
        /// 点击主菜单按钮
        /// </summary>
        public void onMainMenuBtnClk()
        {
            UIManager.Instance.showLoad();
            PlayerPrefs.SetInt("RETRY_TWO", 0);
            AudioManager.Instance.btnClkSoundPlay();

            if (GameData.isEnglish)
            {
                StartCoroutine(UIManager.Instance.DelayLoadScene(0.3f, "SCENE_MODE_TWO_EN"));
            }
            else
            {
                StartCoroutine(UIManager.Instance.DelayLoadScene(0.3f, "SCENE_MODE_TWO_CN"));
            }
        }
        #endregion

    }
}
