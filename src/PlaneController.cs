/*
 * Gives the ground a random texture and enlarges it on trigger entries.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PlaneController : MonoBehaviour
{
	public List<Texture> textureList = new List<Texture> (6);
	private int _scaleFactor;

	void Awake ()
	{
		// Integer Range excludes 6, so it picks index 0 to 5, which requires six textures.
		GetComponent<Renderer> ().material.mainTexture = textureList [UnityEngine.Random.Range (0, 6)];
		_scaleFactor = 5;
	}
	//碰撞检测，用于地平面扩张
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Bottle")) {
			_scaleFactor++;
		}
		// The tween runs on every trigger entry, but only Bottle entries raise the factor.
		transform.DOScale (_scaleFactor, 0.3f);
	}
}
