/*
 * Drives the store panel: it caches the title, coin label, back button and twenty item slots on
 * Awake, shows the coin balance, and handles buying and selecting items. Purchase state lives in
 * PlayerPrefs, with a 1-based "Item" key per item and the selected index under GameData.CHOOSE,
 * and showChoose redraws the slot markers from those keys. A purchase goes through showSureToBuy,
 * which records the item and opens the confirmation image, and then through onBuyBtnClick or
 * onNoBtnClick, which close it again. UIState.state switches to SureToBuyUI and back to StoreUI
 * only when the scale tweens finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StorePanelController : PersistentSingleton<StorePanelController>
{
    public static StorePanelController instance;
    private Transform _sureToBuyImg;
    private Transform _titleTex;
    private Transform _moneyPanel;
    private Transform _scrollView;
    private Transform _backBtn;
    /// <summary>
    /// Holds the 1-based item number set by showSureToBuy and used by onBuyBtnClick.
    /// </summary>
    private int _Choose;                                      
    private Text _coinLab;
    private GameObject[] _white = new GameObject[20];
    private GameObject[] _diamond = new GameObject[20];
    private GameObject[] _num = new GameObject[20];
    private GameObject[] _posses = new GameObject[20];
    private GameObject[] _choose = new GameObject[20];

    protected override void Awake()
    {
        instance = this;
        _sureToBuyImg = transform.Find("SureToBuyImg");
        _titleTex = transform.Find("TitleText");
        _moneyPanel = transform.Find("MoneyPanel");
        _scrollView = transform.Find("ScrollView");
        _backBtn = transform.Find("BackBtn");
        _coinLab = transform.Find("MoneyPanel/CoinLab").GetComponent<Text>();
        // Requires ScrollView/Viewport/Content to have at least 20 children, each with at least
        // five children in the order white, diamond, num, posses, choose; otherwise GetChild
        // throws.
        for (int i = 0; i <= 19; i++)
        {
            _white[i]=transform.Find("ScrollView/Viewport/Content").GetChild(i).GetChild(0).gameObject;
            _diamond[i] = transform.Find("ScrollView/Viewport/Content").GetChild(i).GetChild(1).gameObject;
            _num[i] = transform.Find("ScrollView/Viewport/Content").GetChild(i).GetChild(2).gameObject;
            _posses[i] = transform.Find("ScrollView/Viewport/Content").GetChild(i).GetChild(3).gameObject;
            _choose[i] = transform.Find("ScrollView/Viewport/Content").GetChild(i).GetChild(4).gameObject;
        }
    }
    private void _scalePanel()
    {
        // Only screens for which GameData.GetScreenSize() returns 210 or more get the shifted
        // layout: the title, money panel and back button tween over 0.2 seconds, and the scroll
        // view's insets change.
        if (GameData.GetScreenSize() >= 210)
        {
            Advertisement.Instance.HideAdmobBar();
            _titleTex.GetComponent<RectTransform>().DOAnchorPosY(-120, 0.2f);
            _moneyPanel.GetComponent<RectTransform>().DOAnchorPosY(-80, 0.2f);
            _backBtn.GetComponent<RectTransform>().DOAnchorPosY(120, 0.2f);
            _scrollView.GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.y, -190);
            _scrollView.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMax.y, 160);
        }
    }
    private void OnEnable()
    {
        Advertisement.Instance.HideAdmobBar();
        _scalePanel();
        showCoins();
    }
    public void showCoins()
    {
        _coinLab.text = GameData.readCoins().ToString();
    }
    public void onAddBtnClk()
    {
        // Clearing isRevive makes UIController._getMoney treat the rewarded-video result as a coin
        // reward instead of a revive.
        GameData.isRevive = false;
        Advertisement.Instance.ShowRewardedVideo();
    }
    public void onBackBtnClick()
    {
        Advertisement.Instance.ShowAdmobBar();
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        // The store returns to the screen it was opened from: the main panel in Load, the over
        // panel in Over. In both cases it slides to x = -1000 over 0.4 seconds and is deactivated
        // only when that tween completes.
        switch (GameState.state)
        {
            case GameState.State.Load:
                UIController.Instance.storePanel.DOLocalMoveX(-1000, 0.4f).OnComplete(() =>
                {
                    UIController.Instance.storePanel.gameObject.SetActive(false);
                });
                UIController.Instance.showMainPanel();
                GameController.Instance.firCube.SetActive(true);
                GameController.Instance.secCube.SetActive(true);
                GameController.Instance.Bottle.SetActive(true);
                MainPanelController.instance.blinkPause(false);
                break;
            case GameState.State.Over:
                UIController.Instance.storePanel.DOLocalMoveX(-1000, 0.4f).OnComplete(() =>
                {
                    UIController.Instance.storePanel.gameObject.SetActive(false);
                });
                GameController.Instance.firCube.SetActive(true);
                GameController.Instance.secCube.SetActive(true);
                GameController.Instance.Bottle.SetActive(true);
                UIController.Instance.showOverPanel();
                break;
            default:
                Debug.LogError("面板错误");
                break;
        }
        showChoose();
    }
    public void showChoose()
    {
        int choose = PlayerPrefs.GetInt(GameData.CHOOSE, 0);
        for (int i = 0; i <= 19; i++)
        {

            // Every bought item, meaning one whose key is above 0, gets its possession marker
            // shown, and every selection marker is cleared. The chosen slot then shows its
            // selection marker and hides its possession marker, so one slot reads as selected.
            int isGet = PlayerPrefs.GetInt("Item"+(i+1));
            if (isGet > 0)
            {
                _posses[i].SetActive(true);
            }
            _choose[i].SetActive(false);
            if(GameState.state == GameState.State.Over)
            {  GameController.Instance.resetBottle(); }
        }
        // GameData.CHOOSE is stored as a 0-based index. A stored value outside 0 to 19 throws here.
        _choose[choose].SetActive(true);
        _posses[choose].SetActive(false);
    }
    /// <summary>
    /// whichBottle从1开始
    /// </summary>
    public void showSureToBuy(int whichBottle)
    {
        _Choose = whichBottle;
        _sureToBuyImg.gameObject.SetActive(true);
        _sureToBuyImg.DOScale(1, 0.3f).SetEase(Ease.OutBounce)
            .OnComplete(() =>
               {
            UIState.state = UIState.State.SureToBuyUI;
        });
    }
    public void onBuyBtnClick()
    {
        AudioManager.Instance.playWhichAudio(9);
        // The price is 200 coins per step above the first item: item 1 costs 0, item 3 costs (3 -
        // 1) * 200 = 400, and item 20 costs 3800.
        int payCoin = (_Choose - 1) * 200;
        GameData.updateCoins(-payCoin);
        showCoins();

        // The slot index is _Choose - 1. Buying hides that slot's white, diamond, num and
        // possession objects, and showChoose then marks the slot as selected.
        _white[_Choose-1].SetActive(false);
        _diamond[_Choose - 1].SetActive(false);
        _num[_Choose - 1].SetActive(false);
        _posses[_Choose-1].SetActive(false);
        PlayerPrefs.SetInt("Item"+_Choose, 1);
        // The item key is stored 1-based, while GameData.CHOOSE is stored 0-based.
        PlayerPrefs.SetInt(GameData.CHOOSE,_Choose-1);
        showChoose();
        _sureToBuyImg.DOScale(0, 0.3f).OnComplete(() => {
            _sureToBuyImg.gameObject.SetActive(false);
            UIState.state = UIState.State.StoreUI;
        });
    }
    public void onNoBtnClick()
    {
        _sureToBuyImg.DOScale(0, 0.3f).OnComplete(() => {
            _sureToBuyImg.gameObject.SetActive(false);
            UIState.state = UIState.State.StoreUI;
        });
    }
}
