/*
 * Runs the game-over panel. showOverMessage slides the cached widgets in with staggered 0.3 to 0.6
 * s tweens and fills in the score, record and coin count. It sets UIState to OverUI once the
 * slowest slide ends. Update pulses the video button every frame through zoomOBJ. Retry and menu
 * store a retry flag and load a scene after 0.2 s. The store button slides everything off and
 * opens the store, and the money button requests a rewarded video with isRevive cleared.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverPanelController : MonoBehaviour
{
    public static OverPanelController instance;
    private RectTransform _overImage;
    private RectTransform _recordImage;
    private RectTransform _recordText;
    private RectTransform _scoreImage;
    private RectTransform _scoreText;
    private RectTransform _gemImage;
    private RectTransform _gemText;
    private RectTransform _retryBtn;
    private RectTransform _menuBtn;
    private RectTransform _storeBtn;
    private RectTransform _videoBtn;

    private Text _overScore;
    private Text _record;
    private Text _gemNum;

    private void Awake()
    {
        instance = this;

        _overImage = transform.Find("OverImage").GetComponent<RectTransform>();
        _recordImage = transform.Find("RecordImage").GetComponent<RectTransform>();
        _recordText = transform.Find("RecordText").GetComponent<RectTransform>();
        _scoreImage = transform.Find("ScoreImage").GetComponent<RectTransform>();
        _scoreText = transform.Find("ScoreText").GetComponent<RectTransform>();
        _gemImage = transform.Find("GemImage").GetComponent<RectTransform>();
        _gemText = transform.Find("GemText").GetComponent<RectTransform>();
        _retryBtn = transform.Find("RetryBtn").GetComponent<RectTransform>();
        _menuBtn = transform.Find("MenuBtn").GetComponent<RectTransform>();
        _storeBtn = transform.Find("StoreBtn").GetComponent<RectTransform>();
        _videoBtn = transform.Find("VideoBtn").GetComponent<RectTransform>();

        // Text components come from the rectangles cached just above, so these lines must follow
        // the Find calls.
        _overScore = _scoreText.GetComponent<Text>();
        _record = _recordText.GetComponent<Text>();
        _gemNum = _gemText.GetComponent<Text>();
    }
    public void showOverMessage()
    {
        // The Die sound plays when the over image lands at 0.3 s, ahead of the other widgets.
        _overImage.DOAnchorPosY(100, 0.3f).OnComplete(()=> AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Die));
        _recordImage.DOAnchorPosY(70f, 0.4f);
        _recordText.DOAnchorPosY(70f, 0.4f);
        _scoreImage.DOAnchorPosY(-30f, 0.5f);
        _scoreText.DOAnchorPosY(-30f, 0.5f);
        _gemImage.DOAnchorPosY(-130f, 0.5f);
        _gemText.DOAnchorPosY(-130f, 0.5f);
        // Screens of size SEVEN or larger put both buttons at 160; smaller ones put retry at 108
        // and menu at 90.
        if(GameData.GetScreenSize()>=(float)ScreenSizeConfig.ScreenSizeIndex.SEVEN)
        {
            _retryBtn.DOAnchorPosY(160f, 0.6f);
            _menuBtn.DOAnchorPosY(160f, 0.6f);

        }else
        {
            _retryBtn.DOAnchorPosY(108f, 0.6f);
            _menuBtn.DOAnchorPosY(90f, 0.6f);
        }
        _storeBtn.DOAnchorPosY(90f, 0.6f);
        // At 0.6 s this is among the longest tweens, so OverUI is set only after the slide-in has
        // ended.
        _videoBtn.DOAnchorPosY(-50f, 0.6f).OnComplete(()=> UIState.state = UIState.State.OverUI);
        _overScore.text = GameData.Score.ToString();
        // Shows whatever updateRecord returns for the current score.
        _record.text = GameData.updateRecord(GameData.Score).ToString();
        showGemNum();

    }
    public void showGemNum()
    {
        _gemNum.text = GameData.readCoins().ToString();
    }

    public void onRetryBtnClick()
    {
        UIController.Instance.showLoad();
        // Retry stores true and loads mode one; the menu button stores false and loads mode two.
        GameData.setRetryEnable(true);
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        StartCoroutine(loadScene(0.2f,"SCENE_MODE_ONE_EN","SCENE_MODE_ONE_CN"));
    }

    public void onMenuBtnClk()
    {
        UIController.Instance.showLoad();
        GameData.setRetryEnable(false);           //不允许重新开始。
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        StartCoroutine(loadScene(0.2f, "SCENE_MODE_TWO_EN", "SCENE_MODE_TWO_CN"));
    }

    public void onGetMoneyBtnClick()
    {
        // Cleared here, while the revive button sets it true before the same ShowRewardedVideo
        // call.
        GameData.isRevive = false;
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        Advertisement.Instance.ShowRewardedVideo();
    }

    private void Update()
    {
        // A rate of 3 and a depth of 0.2 make the button alternate between scale 1.1 and 0.9.
        zoomOBJ(_videoBtn, 3, 0.2f);
    }
    public void onStoreBtnClk()
    {
        // The panel empties with 0.3 to 0.5 s slides, then the game objects are hidden and the
        // store opens.
        _overImage.DOAnchorPosY(450f, 0.3f);
        _recordImage.DOAnchorPosY(-1500f, 0.4f);
        _recordText.DOAnchorPosY(-1500f, 0.4f);
        _scoreImage.DOAnchorPosY(-1500f, 0.5f);
        _scoreText.DOAnchorPosY(-1500f, 0.5f);
        _gemImage.DOAnchorPosY(-1500f, 0.5f);
        _gemText.DOAnchorPosY(-1500f, 0.5f);
        _retryBtn.DOAnchorPosY(-2000f, 0.3f);
        _menuBtn.DOAnchorPosY(-2000f, 0.3f);
        _storeBtn.DOAnchorPosY(-2000f, 0.3f);
        _videoBtn.DOAnchorPosY(-2000f, 0.3f);

        GameController.Instance.firCube.SetActive(false);
        GameController.Instance.secCube.SetActive(false);
        GameController.Instance.Bottle.SetActive(false);


        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        UIController.Instance.showStorePanel();
    }

    public void zoomOBJ(Transform t,float f,float d)
    {
        if(t == null)
        {
            Debug.LogError("Transform 不存在！");
            return;
        }
        // Example with f 3 and d 0.2: at 0.2 s the value is 0.6, whose whole part is 0, so the
        // button grows to 1.1. At 0.5 s the value is 1.5, whose whole part is 1, so it shrinks to
        // 0.9. The direction flips every third of a second, and each call starts a new 1 s
        // DOScale.
        float onSetTime = Time.timeSinceLevelLoad;
        onSetTime = onSetTime * f;
        // The first test casts after the modulo and the second before it; for the non-negative
        // values used here, both give the same parity.
        if((int)(onSetTime%2.0f)==0)
        {
            t.DOScale(1.0f + d * 0.5f, 1f);
        }else if((int)onSetTime%2==1)
        {
            t.DOScale(1.0f - d * 0.5f, 1f);
        }
    }

    private IEnumerator loadScene(float delay,string sceneName_EN, string sceneName_CN)
    {
        // The LoadSceneAsync call is issued after the delay and is not awaited.
        yield return new WaitForSeconds(delay);
        if (GameData.isEnglish)
            SceneManager.LoadSceneAsync(sceneName_EN);
        else
            SceneManager.LoadSceneAsync(sceneName_CN);
        yield return null;
    }
}
