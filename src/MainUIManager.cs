/*
 * Runs the mode-select screen. Each time it is enabled, it adjusts the layout for the screen-size
 * bucket from GameData and shows the banner ad. Its two buttons play a click and then load the
 * mode-one or mode-two scene asynchronously, in the current language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUIManager : MonoBehaviour
{
    private Transform _titleBG;
    private Transform _modeBG;
    private Transform _setBtnBG;
    private void Awake()
    {
        _titleBG = transform.Find("TitleBG");
        _modeBG = transform.Find("ModeBG");
    }

    private void OnEnable()
    {
        // The enum values are cast to float to compare with GetScreenSize. Size FIVE squashes the
        // mode background to 85% height, and SEVEN or larger lifts the title to y 20.
        if (GameData.GetScreenSize() == (float)ScreenSizeConfig.ScreenSizeIndex.FIVE)
            _modeBG.localScale = new Vector3(1.0f, 0.85f, 1.0f);
        if(GameData.GetScreenSize()>=(float)ScreenSizeConfig.ScreenSizeIndex.SEVEN)
            _titleBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 20.0f);
        Advertisement.Instance.ShowAdmobBar();
    }
    public void onModeOneBtnClk()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        if (GameData.isEnglish)
            StartCoroutine(_loadSceneAsync("SCENE_MODE_ONE_EN"));
        else
            StartCoroutine(_loadSceneAsync("SCENE_MODE_ONE_CN"));
    }

    public void onModeTwoBtnClk()
    {
        AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
        if (GameData.isEnglish)
            StartCoroutine(_loadSceneAsync("SCENE_MODE_TWO_EN"));
        else
            StartCoroutine(_loadSceneAsync("SCENE_MODE_TWO_CN"));

    }

    private IEnumerator _loadSceneAsync(string sceneName)
    {
      // Yielding the AsyncOperation keeps the coroutine alive until the load finishes.
      yield return SceneManager.LoadSceneAsync(sceneName);
    }
}
