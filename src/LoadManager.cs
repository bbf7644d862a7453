/*
 * Shows a loading image, then loads the game scene that matches the system language. Awake sets
 * GameData.isEnglish to false only for the Chinese variants. OnEnable runs after Awake and shows
 * the matching image. Start waits three seconds before loading the English or Chinese scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
	private SystemLanguage _currentLanguage;
	private Transform _loadingImg_CN;
	private Transform _loadingImg_EN;

	void Awake ()
	{
		_currentLanguage = Application.systemLanguage;
		_loadingImg_CN = transform.Find ("LoadLab_CN");
		_loadingImg_EN = transform.Find ("LoadLab_EN");
		if (_currentLanguage == SystemLanguage.Chinese || _currentLanguage == SystemLanguage.ChineseSimplified || _currentLanguage == SystemLanguage.ChineseTraditional) {
			GameData.isEnglish = false;
		} else {
			GameData.isEnglish = true;
		}
	}

	void OnEnable ()
	{
		if (GameData.isEnglish) {
			_loadingImg_CN.gameObject.SetActive (false);
			_loadingImg_EN.gameObject.SetActive (true);
		} else {
			_loadingImg_CN.gameObject.SetActive (true);
			_loadingImg_EN.gameObject.SetActive (false);
		}
	}

	IEnumerator Start ()
	{
		yield return new WaitForSeconds (3.0f);
		AsyncOperation async;
		if (GameData.isEnglish) {
			async = SceneManager.LoadSceneAsync ("SCENE_MODE_TWO_EN");
		} else {
			async = SceneManager.LoadSceneAsync ("SCENE_MODE_TWO_CN"); 
		}
		yield return async;
	}
}
