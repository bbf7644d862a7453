/*
 * Handles the quit confirmation panel, held as a PersistentSingleton. Yes exits the application.
 * No plays a click, hides the dark background and moves the quit panel up to 2000, then
 * deactivates this object and restores MainUI.
 */
using DG.Tweening;
using UnityEngine;

public class QuitPanelController : PersistentSingleton<QuitPanelController>
{
    protected override void Awake()
    {

    }

    public void onYesBtnClick()
    {
        // Has no effect when running inside the Unity editor.
        Application.Quit();
    }

    public void onNoBtnClick()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        UIController.Instance.darkBG.gameObject.SetActive(false);
        UIController.Instance.quitPanel.DOLocalMoveY(2000f, 0.3f).
           OnComplete(()=>
           {
               gameObject.SetActive(false);
               // The object is deactivated and the state changes only after the 0.3 s move
               // completes.
               UIState.state = UIState.State.MainUI;   // 点击取消后游戏会继续下去
           });
    }
}
