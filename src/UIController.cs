/*
 * Tracks which UI screen is current through the static UIState.state, and switches panels, ads and
 * game state between those screens. UIController holds the panel transforms set in the Inspector;
 * Start either opens the main panel or, when the retry flag is set, goes straight into play.
 * Several show methods set UIState.state only in a tween's completion callback, so while a panel
 * animates in, the state still names the previous screen. Update maps the Escape key to the close
 * action of whichever screen UIState.state names, and _getMoney handles rewarded-video results.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIState
{
    public enum State
    {
        /// <summary>
        /// 加载界面
        /// </summary>
        LoadingUI,
        /// <summary>
        /// 开始界面
        /// </summary>
        MainUI,
        /// <summary>
        /// 积分界面
        /// </summary>
        ScoreUI,
        /// <summary>
        /// 复活界面
        /// </summary>
        RevivieUI,
        /// <summary>
        /// 结束界面
        /// </summary>
        OverUI,
        /// <summary>
        /// 商店
        /// </summary>
        StoreUI,
        /// <summary>
        /// 赢获奖励界面
        /// </summary>
        GetMoneyUI,
        /// <summary>
        /// 确认购买
        /// </summary>
        SureToBuyUI,
        /// <summary>
        /// 退出
        /// </summary>
        QuitUI
    }
    public static State state;
}
public class UIController : PersistentSingleton<UIController>
{
    public Transform darkBG;
    public Transform mainPanel;
    public Transform scorePanel;
    public Transform quitPanel;
    public Transform overPanel;
    public Transform storePanel;
    public Transform revivePanel;
    public Transform getMoneyPanel;
    public Transform loadPanel;

    private Advertisement _AD;

    public bool onceRevived; //确保复活只能使用一次
    protected override void Awake()
    {
        _AD = Advertisement.Instance;
        onceRevived = false;
    }

    private void Start()
    {
        // Assigning here replaces any handler stored earlier in GetReward.
        _AD.GetReward = _getMoney;

        GameData.Score = 0;
        GameData.gemNum = 0;

        // A stored retry flag of 1 skips the main panel: the score panel opens, GameState switches
        // to Play after 0.5 seconds, and the flag is cleared so the next load shows the main panel
        // again.
        if (GameData.readRetryEnable() == 1)
        {
            showScorePanel(true);
            StartCoroutine(DelayEvent.DelayTodo(() =>
            {
                GameState.state = GameState.State.Play;      //开始游戏
            }, 0.5f));
            GameData.setRetryEnable(false);
            Advertisement.Instance.HideAdmobBar();
        }
        else
        {
            showMainPanel();
        }

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Because UIState.state is set in tween callbacks, pressing Escape while a panel is
            // still animating in runs the close action of the screen before it. Pressing Escape on
            // ScoreUI does nothing.
            switch (UIState.state)               //关闭返回
            {
                case UIState.State.LoadingUI:
                    Debug.LogError("界面未加载");
                    break;
                case UIState.State.QuitUI:
                    QuitPanelController.Instance.onNoBtnClick();
                    break;
                case UIState.State.MainUI:
                    showQuitPanel();
                    break;
                case UIState.State.StoreUI:
                    StorePanelController.instance.onBackBtnClick();
                    break;
                case UIState.State.ScoreUI:
                    break;
                case UIState.State.OverUI:
                    OverPanelController.instance.onMenuBtnClk();
                    break;
                case UIState.State.RevivieUI:
                    RevivePanelController.instance.onXBtnClick();
                    break;
                case UIState.State.GetMoneyUI:
                    GetMoneyPanelController.Instance.onCancelBtnClick();
                    break;
                case UIState.State.SureToBuyUI:
                    StorePanelController.instance.onNoBtnClick();
                    break;
                default:
                    Debug.LogError("界面错误");
                    break;
            }
        }
    }
    private void _getMoney(string message)
    {
        // GameData.isRevive decides what a reward means. When false, message is parsed as a whole
        // coin amount: "50" adds 50 coins and starts the FX, with showGemNum as its completion
        // callback. When true, a revive is granted and message is ignored.
        if (!GameData.isRevive)
        {
            int deltaCoins = 0;
            if (int.TryParse(message,out deltaCoins))
            {
                GameData.updateCoins(deltaCoins);
                UIFXCtrl.Instance.onFxStart(OverPanelController.instance.showGemNum);
            }
            else
            {
                Debug.Log("广告信息有误！");
            }
        }
        else
        {
            RevivePanelController.instance.getRevive();
        }
    }
    /// <summary>
    /// 加载界面切换至游戏主界面
    /// </summary>
    public void showMainPanel()
    {
        mainPanel.gameObject.SetActive(true);
        MainPanelController.instance.showMainMessage();
    }
    /// <summary>
    /// 显示积分面板
    /// </summary>
    /// <param name="yes"> true:加载界面进来</param>
    public void showScorePanel(bool yes)
    {

        // UIState becomes ScoreUI after 0.6 seconds whichever branch runs below, including the
        // error branch.
        StartCoroutine(DelayEvent.DelayTodo(() =>   //加载积分界面
        {
            UIState.state = UIState.State.ScoreUI;     //gameState和scoreUI状态切换
        }, 0.6f));
        // In Load the score panel slides to y = 0 over 0.5 seconds; in Play the panel controller
        // refreshes it, with yes passed through.
        switch (GameState.state)
        {
            case GameState.State.Load:
                scorePanel.gameObject.SetActive(true);
                scorePanel.DOLocalMoveY(0, 0.5f);
                break;
            case GameState.State.Play:
                ScorePanelController.instance.showScoreMessage(yes);
                break;
            default:
                Debug.LogError("面板错误");
                break;
        }
    }
    public void showOverPanel()
    {
        scorePanel.gameObject.SetActive(false);
        overPanel.gameObject.SetActive(true);
        OverPanelController.instance.showOverMessage();
        _AD.ShowAdmobBar();
        _AD.ShowInterstitial();
    }
    public void showLoad()
    {
        setOBJVisible(loadPanel, true);
    }
    public void setOBJVisible(Transform trans, bool isVis)
    {
        // Visibility is changed through CanvasGroup alpha, interactable and blocksRaycasts, so the
        // object stays active. A transform without a CanvasGroup only logs an error.
        if (trans.GetComponent<CanvasGroup>() == null)
        {
            Debug.LogError(trans.name + "缺少CanvasGroup组件!");
            return;
        }
        if (isVis)
        {
            trans.GetComponent<CanvasGroup>().alpha = 1;
            trans.GetComponent<CanvasGroup>().interactable = true;
            trans.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            trans.GetComponent<CanvasGroup>().alpha = 0;
            trans.GetComponent<CanvasGroup>().interactable = false;
            trans.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }
    public void showQuitPanel()
    {
        darkBG.gameObject.SetActive(true);
        quitPanel.gameObject.SetActive(true);
        quitPanel.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            UIState.state = UIState.State.QuitUI;
        });
    }
    public void showRevivePanel()
    {
        darkBG.gameObject.SetActive(true);
        revivePanel.gameObject.SetActive(true);
        // A screen size value of exactly 133 scales the revive panel to 0.8 instead of 1.
        if (GameData.GetScreenSize() == 133)
        {
            revivePanel.DOScale(0.8f, 0.3f).OnComplete(() =>
            {
                UIState.state = UIState.State.RevivieUI;
            });
        }
        else
        {
            revivePanel.DOScale(1, 0.3f).OnComplete(() =>
            {
                UIState.state = UIState.State.RevivieUI;
            });
        }

        RevivePanelController.instance.showReviveMessage();
        // This flag is set when the panel is shown, not when a revive is granted.
        onceRevived = true;
    }
    public void showStorePanel()
    {
        storePanel.gameObject.SetActive(true);
        storePanel.DOLocalMoveX(0, 0.4f).OnComplete(() =>
        {
            UIState.state = UIState.State.StoreUI;
        });
    }
    public void showGetMoneyPanel()
    {
        AudioManager.Instance.playWhichAudio(8);
        getMoneyPanel.gameObject.SetActive(true);
        // GetMoneyUI is set at once because no tween runs here.
        UIState.state = UIState.State.GetMoneyUI;
    }
}
