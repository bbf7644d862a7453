/*
 * When an object tagged Bottle enters this trigger, plays sound 3, adds one gem and one coin, and
 * hides the shared diamond.
 */
using UnityEngine;

public class ColliderController : PersistentSingleton<ColliderController>
{
	private const string TARGET_TAG_NAME = "Bottle";

	protected override void Awake ()
	{

	}

	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag (TARGET_TAG_NAME)) {
			AudioManager.Instance.playWhichAudio (3);
			GameData.gemNum++;
			GameData.updateCoins (1);
			GameController.Instance.Diamond.SetActive (false);
		}
	}

	void OnTriggerExit (Collider other)
	{

	}
}
