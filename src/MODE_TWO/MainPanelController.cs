/*
 * Drives this mode's main menu. Awake finds texts and buttons by child path, and OnEnable fills
 * best and last score from PlayerPrefs and shows one button of each sound and music pair. The
 * click handlers save each toggle, call AudioManager and swap the pair by tweening scale. The mode
 * button starts play in the current scene by setting GameState to Play and swapping to the score
 * panel, while the start button loads the first mode's scene for the current language.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class MainPanelController : MonoBehaviour
    {
        #region 单例
        public static MainPanelController Instance;

        private void Awake()
        {
            // Lookups run in Awake so OnEnable, which follows it on first activation, can use
            // them; a missing child path makes the later use throw.
            Instance = this;
            _titleImg = transform.Find("Title");
            _scoreNum = transform.Find("ScoreNum").GetComponent<Text>();
            _bestNum = transform.Find("BestNum").GetComponent<Text>();

            _soundOffBtn = transform.Find("SoundBtn/SoundOffBtn");
            _soundOnBtn = transform.Find("SoundBtn/SoundOnBtn");
            _musicOffBtn = transform.Find("MusicBtn/MusicOffBtn");
            _musicOnBtn = transform.Find("MusicBtn/MusicOnBtn");

            _storeBtn = transform.Find("StoreBtn");
            _startBtn = transform.Find("StartBtn");
        }
        #endregion

        #region 变量声明
        private Transform _titleImg;
        private Text _scoreNum;
        private Text _bestNum;
        private Transform _soundOnBtn;
        private Transform _soundOffBtn;
        private Transform _musicOnBtn;
        private Transform _musicOffBtn;
        private Transform _storeBtn;
        private Transform _startBtn;
        #endregion

        #region 界面进入事件
        private void OnEnable()
        {
            UIState.state = UIState.State.MainUI;
            _bestNum.text = PlayerPrefs.GetInt("BEST", 0).ToString();
            _scoreNum.text = PlayerPrefs.GetInt("SCORE", 0).ToString();

            // A stored 1 shows the off button and hides the on button at zero scale, matching what
            // the music click handlers leave on screen.
            if (PlayerPrefs.GetInt("BGM", 0) == 1)
            {
                _musicOffBtn.localScale = new Vector3(1f, 1f, 1f);
                _musicOnBtn.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                _musicOffBtn.localScale = new Vector3(0, 0, 0);
                _musicOnBtn.localScale = new Vector3(1f, 1f, 1f);
            }

            // SUD works the same way for the sound pair.
            if (PlayerPrefs.GetInt("SUD", 0) == 1)
            {
                _soundOffBtn.localScale = new Vector3(1f, 1f, 1f);
                _soundOnBtn.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                _soundOffBtn.localScale = new Vector3(0, 0, 0);
                _soundOnBtn.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        #endregion

        private void Update()
        {
            // Called every frame to keep the store button animated.
            UIManager.Instance.zoomOBJ(_storeBtn, 3.0f, 0.2f);
        }

        #region 点击事件
        public void onStartBtnClick()
        {
            PlayerPrefs.SetInt("RETRY_ONE", 1);
            AudioManager.Instance.btnClkSoundPlay();
            UIManager.Instance.showLoad();
            // The scene name is picked by GameData.isEnglish; the load is asynchronous, with the
            // load screen shown while it runs.
            if (GameData.isEnglish)
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SCENE_MODE_ONE_EN");
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SCENE_MODE_ONE_CN");
            }
        }

        public void onSoundOnBtnClick()
        {
            // Stores 1 and calls soundMute(1), then shrinks the on button and grows the off
            // button, the same layout OnEnable shows for 1.
            PlayerPrefs.SetInt("SUD", 1);
            AudioManager.Instance.btnClkSoundPlay();
            AudioManager.Instance.soundMute(1);
            _soundOnBtn.DOScale(0, 0.1f);
            _soundOffBtn.DOScale(1, 0.2f);
        }

        public void onSoundOffBtnClick()
        {
            PlayerPrefs.SetInt("SUD", 0);
            AudioManager.Instance.soundMute(0);
            AudioManager.Instance.btnClkSoundPlay();
            _soundOnBtn.DOScale(1, 0.2f);
            _soundOffBtn.DOScale(0, 0.1f);
        }

        public void onMscOnBtnClk()
        {
            PlayerPrefs.SetInt("BGM", 1);
            AudioManager.Instance.musicMute(1);
            AudioManager.Instance.btnClkSoundPlay();
            _musicOnBtn.DOScale(0, 0.2f);
            _musicOffBtn.DOScale(1, 0.2f);
        }

        public void onMscOffBtnClk()
        {
            // Reverse of onMscOnBtnClk: stores 0 and brings the on button back.
            PlayerPrefs.SetInt("BGM", 0);
            AudioManager.Instance.musicMute(0);
            AudioManager.Instance.btnClkSoundPlay();
            _musicOnBtn.DOScale(1, 0.2f);
            _musicOffBtn.DOScale(0, 0.2f);
        }

        public void onStoreBtnClk()
        {
            AudioManager.Instance.btnClkSoundPlay();
            UIManager.Instance.hideMainPanel();
            UIManager.Instance.showStorePanel();
        }

        public void onModeBtnClk()
        {
            // Starts the round without a scene load: score UI state, banner hidden, GameState
            // Play; GameManager.Update reacts to Play on the next frame.
            UIState.state = UIState.State.ScoreUI;
            AudioManager.Instance.btnClkSoundPlay();
            Advertisement.Instance.HideAdmobBar();

            GameState.state = GameState.State.Play;
            UIManager.Instance.hideMainPanel();
            UIManager.Instance.showScorePanel();
        }
        #endregion
    }
}
