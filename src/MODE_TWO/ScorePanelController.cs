/*
 * Shows the live score from GameManager.index every frame and runs the three-second resume
 * countdown that showCountDown starts after a revive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class ScorePanelController : MonoBehaviour
    {
        #region 单例
        public static ScorePanelController Instance;

        private void Awake()
        {
            Instance = this;
            _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
            _countDown = transform.Find("CountDownTex").GetComponent<Text>();
        }
        #endregion

        #region 变量声明
        private Text _scoreNum;
        private Text _countDown;
        private float _count;
        private bool _isCount;
        #endregion

        private void Start()
        {
            _scoreNum.text = "0";
            _countDown.text = "3";
            _count = 3;
            _isCount = false;
            _countDown.gameObject.SetActive(false);
        }

        private void Update()
        {
            _scoreNum.text = GameManager.Instance.index.ToString();
            if (_isCount)
            {
                // Counts down one per second; the label is ceil(_count), so 2.4 shows 3, and below
                // 0.3 it switches to GO!.
                _count -= Time.deltaTime * 1f;
                _count = Mathf.Clamp(_count, 0, 5);
                _countDown.text = Mathf.CeilToInt(_count).ToString();

                // At zero, play resumes: state Play, music back on, banner hidden, countdown
                // stopped.
                if (_count <= 0)
                {
                    _countDown.gameObject.SetActive(false);
                    GameState.state = GameState.State.Play;
                    AudioManager.Instance.BGM.Play();
                    Advertisement.Instance.HideAdmobBar();
                    _isCount = false;
                }
                else if (_count < 0.3f)
                {
                    _countDown.text = "GO!";
                    _countDown.fontSize = 100;
                }
            }
        }

        public void showCountDown()
        {
            _countDown.gameObject.SetActive(true);
            _isCount = true;
        }
    }
}
