/*
 * Holds a static UI state and a scene-level UIManager that toggles and tweens the game's panels.
 * UIState.state records which panel is in front. Panel scripts and the quit show/hide methods set
 * it, and Update reads it to route the Escape key to that panel's close action. Panels open with
 * DOTween scale tweens, and most close by shrinking before deactivating, with ad banner and
 * interstitial calls placed along these transitions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
namespace MODE_TWO
{
    public class UIState
    {
        /// <summary>
        /// Static, so it is shared by every scene; it reads LoadingUI, the first enum member, until
        /// some panel sets it.
        /// </summary>
        public static State state;

        public enum State
        {
            LoadingUI,
            MainUI,
            ScoreUI,
            RevivieUI,
            OverUI,
            StoreUI,
            VideoUI,
            QuitUI
        }
    }
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake with no check, so the last UIManager to wake is the one other scripts
        /// reach.
        /// </summary>
        public static UIManager Instance;

        public Transform mainPanel;

        public Transform overPanel;

        public Transform scorePanel;

        public Transform revivePanel;

        public Transform quitPanel;

        public Transform storePanel;

        public Transform videoPanel;

        public Transform loadPanel;
        void Awake()
        {
            Instance = this;

            // Only these five panels get a starting state here; store, video and load panels keep
            // the active state the scene gives them.
            mainPanel.gameObject.SetActive(true);
            overPanel.gameObject.SetActive(false);
            scorePanel.gameObject.SetActive(false);
            revivePanel.gameObject.SetActive(false);
            quitPanel.gameObject.SetActive(false);
			
            Advertisement.Instance.ShowAdmobBar();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // ScoreUI has no Escape action, and LoadingUI only logs.
                switch (UIState.state)
                {
                    case UIState.State.LoadingUI :
                        Debug.LogError("界面未加载");
                        break;
                    case UIState.State.QuitUI:
                        QuitPanelController.Instance.onXBtnClk();
                        break;
                    case UIState.State.MainUI:
                        showQuitPanel();
                        break;
                    case UIState.State.StoreUI :
                        StorePanelCtrl.Instance.onReturnBtnClk();
                        break;
                    case UIState.State.ScoreUI:
                        break;
                    case UIState.State.OverUI :
                        OverPanelController.Instance.onMainMenuBtnClk();
                        break;
                    case UIState.State.RevivieUI:
                        RevivePanelController.Instance.onXBtnClick();
                        break;
                    case UIState.State.VideoUI:
                        VideoPanelCtrl.Instance.onNoBtnClk();
                        break;
                    default:
                        Debug.LogError("界面错误");
                        break;
                }
            }
        }

        //每次开始不要显示Main Panel
        public void hideMainPanel()
        {
            mainPanel.gameObject.SetActive(false);
        }

        public void showOverPanel()
        {
            Advertisement.Instance.ShowAdmobBar();
            overPanel.gameObject.SetActive (true);
            //第一个参数被选物体，第二个参数目标值，第三个数过渡时间
            overPanel.DOScale(1, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Advertisement.Instance.ShowInterstitial();
            });
        }

        public void showVideoPanel()
        {
            videoPanel.gameObject.SetActive(true);
            videoPanel.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        }

        public void showStorePanel()
        {
            storePanel.gameObject.SetActive(true);
            storePanel.DOScaleX(1, 0.4f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Pulses a transform by taking time since level load times f, mod 2, truncated, to pick a
        /// direction. With f = 1 at 2.5 s the value is 0 and the target is 1 + d/2; at 3.2 s it is
        /// 1 and the target is 1 - d/2. Each call starts a one-second tween.
        /// </summary>
        public void zoomOBJ(Transform t, float f, float d)
        {
            if (t == null)
            {
                Debug.LogError("Transform不存在！");
                return;
            }
            float i = Time.timeSinceLevelLoad;

            i = i * f;

            if ((int)(i % 2) == 0)
            {
                t.DOScale(1 + d * 0.5f, 1);
            }
            else if ((int)(i % 2) == 1)
            {
                t.DOScale(1 - d * 0.5f, 1);
            }
        }
        public void showScorePanel()
        {
            scorePanel.gameObject.SetActive(true);
        }
        public void hideScorePanel()
        {
            scorePanel.gameObject.SetActive(false);
        }
        public void showRevivePanel()
        {
            revivePanel.gameObject.SetActive(true);
            // Only the ReviveBG child is scaled; the panel root keeps its own scale.
            revivePanel.Find("ReviveBG").DOScale(1, 0.3f).SetEase(Ease.OutBack);
            Advertisement.Instance.ShowAdmobBar();
        }
        public void hideRevivePanel()
        {
            // The over panel appears only after the revive background has shrunk; the banner hides
            // at once and showOverPanel shows it again.
            revivePanel.Find("ReviveBG").DOScale(0, 0.3f).OnComplete(()=>
            {
                revivePanel.gameObject.SetActive(false);
                Instance.showOverPanel();
            });
            Advertisement.Instance.HideAdmobBar();
        }
        public void showQuitPanel()
        {
            // The main panel is hidden by zero scale rather than deactivation; hideQuitPanel
            // restores scale 1 once the quit background has shrunk.
            mainPanel.localScale = new Vector3(0, 0, 0);
            quitPanel.gameObject.SetActive(true);
            UIState.state = UIState.State.QuitUI;
            quitPanel.Find("QuitBG").DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
        public void hideQuitPanel()
        {
            quitPanel.Find("QuitBG").DOScale(0, 0.3f).OnComplete(() =>
            {
                quitPanel.gameObject.SetActive(false);
                mainPanel.localScale = new Vector3(1, 1, 1);
                UIState.state = UIState.State.MainUI;
            });

        }

        /// <summary>
        /// 延时加载下一场景
        /// </summary>
        /// <param name="delay"></param>
        /// <param name="sceneName"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator DelayLoadScene(float delay, string sceneName)
        {
            // Must be run with StartCoroutine; it starts the async load after the delay and does
            // not wait for it to finish.
            yield return new WaitForSeconds(delay);
            SceneManager.LoadSceneAsync(sceneName);
            yield return null;
        }

        public void showLoad()
        {
            setOBJVisible(loadPanel, true);
        }
        /// <summary>
        /// Alpha, interactable and blocksRaycasts change together, so a hidden panel neither shows
        /// nor catches clicks while it stays active.
        /// </summary>
        public void setOBJVisible(Transform trans, bool isVis)
        {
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
        /// <summary>
        /// Changes only the anchored y and keeps the current x.
        /// </summary>
        public void screenFit(Transform t, float y)
        {
            if (t.GetComponent<RectTransform>() == null)
            {
                Debug.LogError(t.name + "不存在!");
                return;
            }
            t.GetComponent<RectTransform>().anchoredPosition = new Vector2(t.GetComponent<RectTransform>().anchoredPosition.x, y);
        }
    }
}
