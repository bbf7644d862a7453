/*
 * Offers one revive with a five-second ring timer. Start registers GetRevive as the ad reward
 * callback and starts counting after 0.5 s. Running out, or pressing X, hides this panel and the
 * score panel. The continue button shows a rewarded video, and the reward shrinks the panel,
 * resets the man through GameManager and starts the score panel's countdown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class RevivePanelController : MonoBehaviour
    {
        #region 单例
        public static RevivePanelController Instance;

        private void Awake()
        {
            Instance = this;
            _timeRound = transform.Find("ReviveBG/TimeRound");
            _timeNum = transform.Find("ReviveBG/TimeNum").GetComponent<Text>();
        }
        #endregion

        #region 变量声明
        private Transform _timeRound;
        private Text _timeNum;
        private float _fillAmount;
        private bool _countStart;
        #endregion

        private void Start()
        {
            Advertisement.Instance.GetReward = GetRevive;
            _countStart = false;
            // Starts from whatever fill the image already has.
            _fillAmount = _timeRound.GetComponent<Image>().fillAmount;
            Invoke("_startCount", 0.5f);
        }

        private void OnEnable()
        {
            UIState.state = UIState.State.RevivieUI;
        }

        private void Update()
        {
            if (_countStart)
            {
                // Drains 0.2 per second, so a full ring lasts 5 s; the label is ceil(fill*5), e.g.
                // fill 0.61 shows 4.
                _fillAmount -= Time.deltaTime * 0.2f;
                _fillAmount = Mathf.Clamp01(_fillAmount);
                _timeNum.text = Mathf.CeilToInt(_fillAmount * 5).ToString();
                _timeRound.GetComponent<Image>().fillAmount = _fillAmount;

                // Clamp01 makes an exact 0 reachable, so this check fires.
                if (_fillAmount == 0)
                {
                    AudioManager.Instance.deathSoundPlay();
                    UIManager.Instance.hideRevivePanel();
                    UIManager.Instance.hideScorePanel();
                    _countStart = false;
                }
            }
        }

        private void _startCount()
        {
            _countStart = true;
        }

        #region 点击事件
        public void onXBtnClick()
        {
            AudioManager.Instance.btnClkSoundPlay();
            AudioManager.Instance.deathSoundPlay();
            UIManager.Instance.hideRevivePanel();
            UIManager.Instance.hideScorePanel();
        }

        public void onCtnBtnClk()
        {
            Advertisement.Instance.ShowRewardedVideo();
            AudioManager.Instance.btnClkSoundPlay();
        }

        /// <summary>
        /// 获取观看广告的奖励
        /// </summary>
        public void GetRevive(string message)
        {
            AudioManager.Instance.countDownSoundPlay();
            // The panel is disabled only after the 0.3 s shrink finishes.
            transform.Find("ReviveBG").DOScale(0, 0.3f).OnComplete(() => 
            {
                GameManager.Instance.ctnGame();
                gameObject.SetActive(false);
                ScorePanelController.Instance.showCountDown();
            });
        }
        #endregion
    }
}
