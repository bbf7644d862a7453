/*
 * Runs the revive offer panel. It shows the coin count, and its buttons request a rewarded video,
 * with the revive button first setting isRevive true. The close button shrinks the panel in 0.3 s
 * and then opens the game-over panel. getRevive hides the banner ad, shrinks the panel away and
 * calls reviveGame at once, but switches to Play only when the shrink finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RevivePanelController : MonoBehaviour
{
    public static RevivePanelController instance;

    private Text _diamNum;
    private Advertisement _AD;

    private void Awake()
    {
        _AD=Advertisement.Instance;
        instance = this;
        _diamNum = transform.Find("DiamNum").GetComponent<Text>(); 
    }

    /// <summary>
    /// 显示需要的信息
    /// </summary>
    public void showReviveMessage()
    {
        // The diamonds are the coins, which a gem adds to.
        _diamNum.text = GameData.readCoins().ToString();
    }
    /// <summary>
    /// 复活按钮
    /// </summary>
    public void onReviveBtnClick()
    {
        // Set before the video request; the over panel's money button clears the same flag.
        GameData.isRevive = true;
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Revive);
        _AD.ShowRewardedVideo();
    }
    /// <summary>
    ///  获得小钻石面板
    /// </summary>
    public void onGetDiamBtnClick()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        // Leaves isRevive unchanged, so it keeps whatever value was last set.
        _AD.ShowRewardedVideo();
    }

    public void onXBtnClick()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        UIController.Instance.darkBG.gameObject.SetActive(false);
        UIController.Instance.revivePanel.DOScale(0f, 0.3f).
            OnComplete(
                () =>
                {
                    // The panel is deactivated only after it has fully shrunk to zero.
                    _goDie();
                });
    }

    private void _goDie()
    {
        UIController.Instance.revivePanel.gameObject.SetActive(false);
        UIController.Instance.showOverPanel();
    }

    /// <summary>
    /// 获得复活奖励
    /// </summary>
    public void getRevive()
    {
        _AD.HideAdmobBar();
        UIController.Instance.darkBG.gameObject.SetActive(false);
        UIController.Instance.revivePanel.DOScale(0f, 0.3f).
            OnComplete(
            ()=> 
            GameState.state = GameState.State.Play);
        // reviveGame runs immediately, while Play starts 0.3 s later, when the shrink completes.
        GameController.Instance.reviveGame();
    }
}
