/*
 * Controls the panel offered when a store purchase lacks coins. Enabling it sets the VideoUI
 * state, and yes plays a rewarded video whose reward goes to the store's getReward. No shrinks the
 * panel over 0.1 s, deactivates it and restores the StoreUI state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class VideoPanelCtrl : PersistentSingleton<VideoPanelCtrl>
    {
        
        // Use this for initialization
        protected override void Awake()
        {
		
        }

        private void OnEnable()
        {
            UIState.state = UIState.State.VideoUI;
        }

        public void onYesBtnClk()
        {
            AudioManager.Instance.btnClkSoundPlay();
            Advertisement.Instance.GetReward = StorePanelCtrl.Instance.getReward;
            Advertisement.Instance.ShowRewardedVideo();
        }
        
        public void onNoBtnClk()
        {
            AudioManager.Instance.btnClkSoundPlay();
            transform.DOScale(0, 0.1f).OnComplete(() =>
            { 
                gameObject.SetActive(false);
                UIState.state=UIState.State.StoreUI;
            });
        }
    }
}
