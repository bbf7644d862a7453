/*
 * Drives the main menu panel. Awake caches its child widgets and registers the panel in the static
 * instance. Start builds a reusable fade on the start label, sets the sound icons from the saved
 * "SUD" preference and shows the banner ad. While _isTweenContinue is true, Update keeps the start
 * label pulsing. showMainMessage slides the widgets in and sets UIState to MainUI, and the start,
 * store and home handlers slide them away and hand over to play, the store panel or a scene load.
 * Awake must run before Start, since Start uses _startBtn and both sound icons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class MainPanelController : MonoBehaviour
{
    private Advertisement _AD;
    /// <summary>
    /// Assigned in Awake; if several panels wake, the last one assigned is kept.
    /// </summary>
    public static MainPanelController instance;
    private RectTransform _diamondMessage;
    private RectTransform _diamondText;
    private RectTransform _diamondImage;
    private RectTransform _addMoneyBtn;
    private RectTransform _titleImage;
    private RectTransform _homeBtn;
    private RectTransform _storeBtn;
    private RectTransform _soundBtn;
    private Transform _startBtn;
    /// <summary>
    /// Fade tween on the start label's text; it is kept after completion so _clickBtnBlink can
    /// replay it forward and backward.
    /// </summary>
    private Tweener _myTweener;
    /// <summary>
    /// Seconds accumulated while blinking; the parity of its whole part picks the fade direction.
    /// </summary>
    private float _tweenTime;
    private bool _isTweenContinue;
    private Transform _soundOnBtn;
    private Transform _soundOffBtn;

    private void Awake()
    {
        _AD=Advertisement.Instance;
        instance = this;
        // Each path must exist under this object; Find returns null otherwise and the GetComponent
        // call then throws.
        _diamondMessage = transform.Find("DiamondMessage").GetComponent<RectTransform>();
        _diamondText = transform.Find("DiamondText").GetComponent<RectTransform>();
        _diamondImage = transform.Find("DiamondImage").GetComponent<RectTransform>();
        _addMoneyBtn = transform.Find("AddMoneyBtn").GetComponent<RectTransform>();
        _titleImage = transform.Find("TitleImage").GetComponent<RectTransform>();
        _homeBtn = transform.Find("HomeBtn").GetComponent<RectTransform>();
        _storeBtn = transform.Find("StoreBtn").GetComponent<RectTransform>();
        _soundBtn = transform.Find("SoundBtn").GetComponent<RectTransform>();
        _startBtn = transform.Find("StartBtn");
        // Slash paths reach the two icons nested under SoundBtn.
        _soundOnBtn = transform.Find("SoundBtn/SoundOnBtn");
        _soundOffBtn = transform.Find("SoundBtn/SoundOffBtn");
    }
    private void Start()
    {
        // Fades to alpha 1 over 0.8 s; SetAutoKill(false) keeps the tweener alive for the repeated
        // PlayForward and PlayBackwards calls.
        _myTweener = _startBtn.GetComponent<Text>().DOFade(1.0f,0.8f).SetAutoKill(false);
        _tweenTime = 0.0f;
        _isTweenContinue = true;
        // An unset "SUD" reads as 0, which shows the on icon; only 1 shows the off icon.
        _showWhichSoundBtn(PlayerPrefs.GetInt("SUD", 0));
        _AD.ShowAdmobBar();
    }
    private void Update()
    {
        _clickBtnBlink(_isTweenContinue);
    }

    /// <summary>
    /// 从上面滑下游戏主体部分
    /// </summary>
    public void showMainMessage()
    {
        // All eight tweens share 0.4 s, so setting MainUI on this one's completion marks the end
        // of the whole slide-in.
        _diamondMessage.DOAnchorPosY(-51.5f, 0.4f).OnComplete(()=> { UIState.state = UIState.State.MainUI; });
        _diamondText.DOAnchorPosY(-50f, 0.4f);
        _diamondImage.DOAnchorPosY(-52f, 0.4f);
        _addMoneyBtn.DOAnchorPosY(-50f, 0.4f);
        _titleImage.DOAnchorPosY(-97f, 0.4f);
        _homeBtn.DOAnchorPosY(200f, 0.4f);
        _storeBtn.DOAnchorPosY(200f,0.4f);
        _soundBtn.DOAnchorPosY(200f, 0.4f);
    }
    /// <summary>
    /// 将游戏主体滑出屏幕
    /// </summary>
    private void _moveMainPanel()
    {
        _diamondMessage.DOAnchorPosY(448f, 0.4f);
        _diamondText.DOAnchorPosY(450f, 0.4f);
        _diamondImage.DOAnchorPosY(448f, 0.4f);
        _addMoneyBtn.DOAnchorPosY(450f, 0.4f);
        _titleImage.DOAnchorPosY(400f, 0.4f);
        _homeBtn.DOAnchorPosY(-370f, 0.4f);
        _storeBtn.DOAnchorPosY(-370f, 0.4f);
        _soundBtn.DOAnchorPosY(-370f, 0.4f);
        // Hiding the start button also stops the pulse driven from Update.
        blinkPause(true);
    }
    public void blinkPause(bool pause)
    {
        if (pause)
        {
            _isTweenContinue = false;
            // Visibility and the pulse flag always change together. _tweenTime is not reset, so
            // the pulse resumes at the parity where it stopped.
            _startBtn.gameObject.SetActive(false);
        }
        else
        {
            _isTweenContinue = true;
            _startBtn.gameObject.SetActive(true);
        }
    }
    public void onStartBtnClick()
    {
        _moveMainPanel();
        // The Play switch is handed to DelayEvent.DelayTodo with 0.5, which is longer than the 0.4
        // s slide-out above.
        StartCoroutine(DelayEvent.DelayTodo(()=> { GameState.state = GameState.State.Play; }, 0.5f));
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Start);
        UIController.Instance.showScorePanel(false);
        _AD.HideAdmobBar();
    }
    private void _clickBtnBlink(bool isTweenContinue)
    {
        if (isTweenContinue)
        {
            // Grows without bound while blinking is on.
            _tweenTime += Time.deltaTime;
            // Example: 1.3 s gives 1, so the fade plays backwards; 2.7 s gives 2, so it plays
            // forward. The direction flips each whole second, and the call repeats every frame.
            // The value is never negative, so the else-if matches whenever this test fails.
            if ((int)_tweenTime % 2 == 1)
            {
                _myTweener.PlayBackwards();
            }
            else if ((int)_tweenTime % 2 == 0)
            {
                _myTweener.PlayForward();
            }
        }
    }
    public void onSoundOnBtnClick()
    {
        // Pressing the on icon passes true to audioSet and swaps to the off icon. The old icon
        // shrinks in 0.1 s while the new one grows in 0.2 s.
        AudioManager.Instance.audioSet(true);
        _soundOnBtn.DOScale(0.0f, 0.1f);
        _soundOffBtn.DOScale(1.0f, 0.2f);
    }
    public void onSoundOffBtnClick()
    {
        // The click plays before audioSet(false) is applied.
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        AudioManager.Instance.audioSet(false);
        _soundOnBtn.DOScale(1.0f, 0.2f);
        _soundOffBtn.DOScale(0.0f, 0.1f);
    }

    private void _showWhichSoundBtn(int muteSet)
    {
        // Scale 0 hides an icon while leaving it active.
        if (muteSet == 1)
        {
            _soundOnBtn.localScale = new Vector3(0.0f,0.0f,0.0f);
            _soundOffBtn.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        }else
        {
            _soundOffBtn.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            _soundOnBtn.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    public void onStoreBtnClick()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        // Only the title and the bottom buttons leave; the diamond widgets stay in view over the
        // store.
        _titleImage.DOAnchorPosY(1000, 0.4f);
        _homeBtn.DOAnchorPosY(-1000f, 0.4f);
        _storeBtn.DOAnchorPosY(-1000f, 0.4f);
        _soundBtn.DOAnchorPosY(-1000f, 0.4f);
        blinkPause(true);
        GameController.Instance.firCube.SetActive(false);
        GameController.Instance.secCube.SetActive(false);
        GameController.Instance.Bottle.SetActive(false);
        UIController.Instance.showStorePanel();
    }
    public void onHomeBtnClick()
    {
        
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        // Loads the mode-two scene synchronously, in the language set by GameData.isEnglish.
        if (GameData.isEnglish)
            SceneManager.LoadScene("SCENE_MODE_TWO_EN");
        else
            SceneManager.LoadScene("SCENE_MODE_TWO_CN");
         
    }
}
