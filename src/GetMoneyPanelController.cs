/*
 * Panel shown when the player lacks coins in the store; cancelling plays the button sound, hides
 * the panel through UIController and returns UI state to the store.
 */
using UnityEngine;

public class GetMoneyPanelController : PersistentSingleton<GetMoneyPanelController> {
    private Advertisement _AD;

    protected override void Awake()
    {
        _AD = Advertisement.Instance;
    }

	// Use this for initialization
	void Start () {
	
	}

    public void onCancelBtnClick()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        UIController.Instance.getMoneyPanel.gameObject.SetActive(false);
        UIState.state = UIState.State.StoreUI;
    }
}
