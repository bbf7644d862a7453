/*
 * Runs the jump loop. Holding the mouse charges a press time while squashing the bottle and the
 * cube under it, and releasing jumps the bottle that far along -Z or +X, as chosen by _roll. When
 * the jump tween ends, the public isTriggered flag decides between scoring and advancing, staying
 * on the same cube, or falling into game over. Cubes are drawn from a pool of 20 in cubeList, and
 * the latest placements are appended after the pool, with firCube and secCube being the last two.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameController : PersistentSingleton<GameController>
{	
	public GameObject Camera;
	public GameObject Bottle;
	public GameObject Plane;
	public GameObject Diamond;
	public GameObject whitePoint;
	public GameObject firCube;
	public GameObject secCube;
	public ParticleSystem scaleEffect;
	private float _xScale;
	private float _yScale;
	private float _zScale;
	private float _zCubeScale;
	private float _cameraPosX;
	private float _cameraPosZ;
	private Vector3 _bottleNextPos;
	private Vector3 _diamondNextPos;
	private Vector3 _cubeNextPos;
	private float _deltaX;
	private float _deltaZ;
	private float _pressDuration;
	private float _jumpPower;
	private int _lastCubeIndex;
	private int _secondLastCubeIndex;
	/// <summary>
	/// Index of the cube being stood on, parsed from the cube's name at start and read from the
	/// raycast after each landing.
	/// </summary>
	private int _currentStandIndex = -1;
	private int _previousStandIndex = -1; 
	public bool isTriggered;
	/// <summary>
	/// While true, input is blocked; it is cleared only when a landing or a drop finishes.
	/// </summary>
	private bool _isMoveFinished;
	/// <summary>
	/// Below 0.5 the next cube lies along -Z; otherwise it lies along +X.
	/// </summary>
	private float _roll;
	private float _distance;
	/// <summary>
	/// Lower bound of the diamond roll: 0 gives a one-in-four chance, and 1 rules a diamond out
	/// until the current one expires.
	/// </summary>
	private int _appearRate;

	public List<GameObject> cubeList = new List<GameObject> (20);
	
	protected override void Awake ()
	{
		Application.targetFrameRate = 300;
		Plane.SetActive (true);
		_xScale = Bottle.transform.localScale.x;
		_yScale = Bottle.transform.localScale.y;
		_zScale = Bottle.transform.localScale.z;
		_cameraPosX = Camera.transform.position.x;
		_cameraPosZ = Camera.transform.position.z;
		_pressDuration = 0;
		_jumpPower = 2;
		_isMoveFinished = true;
		isTriggered = false;
		_roll = _random (0, 1);
		_distance = 0;
		_appearRate = 0;
		_lastCubeIndex = -1;
		_secondLastCubeIndex = -1;
		GameState.state = GameState.State.Load;
	}

	void Start ()
	{

		selectWhichBottle (PlayerPrefs.GetInt ("SELECTED", 0), GameData.BOTTLE_COUNT);

		if (_roll < 0.5f) {
			_cubeNextPos = new Vector3 (-200, 0, 200);
			Bottle.transform.position = new Vector3 (-200, 6, 200);
			_bottleNextPos = new Vector3 (-200, 1.01f, 200);
			_cameraPosX = -203.2f;
			_cameraPosZ = 203.2f;
		} 
		else {
			_cubeNextPos = new Vector3 (-201, 0, 199);
			Bottle.transform.position = new Vector3 (-201, 6, 199);
			_bottleNextPos = new Vector3 (-201, 1.01f, 199);
			_cameraPosX = -204.2f;
			_cameraPosZ = 202.2f;
		}
			
		// The first spawn gets no offset because _distance is still 0, so it lands under the
		// bottle; its name, which must parse as an integer, gives the starting stand index.
		_currentStandIndex = int.Parse (_spawnNewCube ().name);

		Camera.transform.DOMoveX (_cameraPosX, 1.0f);
		Camera.transform.DOMoveZ (_cameraPosZ, 1.0f);

		Bottle.transform.DOLocalMoveY (1.01f, 0.7f).SetEase (Ease.OutBounce).OnComplete (() => {
			_isMoveFinished = false;
		});
		_spawnNewCube ().transform.DOLocalMoveY (0, 0.4f).SetEase (Ease.OutBounce);

		_doCameraMove (_distance / 2);
	}

	void Update ()
	{
		if (GameState.state == GameState.State.Play) {
			if (!_isMoveFinished) {
				// Each held second adds 4 to the press time, and the pitch input is that value
				// divided by 5. After 0.5 s it is 2 and the pitch is 1.2, and the pitch reaches
				// its 1.8 cap at 1.25 s.
				if (Input.GetMouseButton (0)) {
					_pressDuration += 4.0f * Time.deltaTime;
					AudioManager.Instance.pitchController (_pressDuration / 5, 10);
					_isMoveFinished = false;
					_doBottleScale ();
					_doCubeScale ();
				}
            
				if (Input.GetMouseButtonUp (0)) {
					AudioManager.Instance.soundEffectPlay (false, 10);
					_isMoveFinished = true;
					_doBottleRecJumpRotate ();
					_doCubeRecovery ();
				}
                
				if (Input.GetMouseButtonDown (0)) {
					AudioManager.Instance.soundEffectPlay (true, 10);
				}
			}
		}
	}

	private float _random (float min, float max)
	{
		return UnityEngine.Random.Range (min, max);
	}

   
	//移动摄像机
	private void _doCameraMove (float distance)
	{
		if (_roll < 0.5f) {
			_cameraPosZ -= distance;
			Camera.transform.DOMoveZ (_cameraPosZ, 1.0f);
		} else {
			_cameraPosX += distance;
			Camera.transform.DOMoveX (_cameraPosX, 1.0f);
		}
	}
	//按下时缩放瓶子
	private void _doBottleScale ()
	{
		// Parenting the bottle to the cube makes it sink with the cube as the cube's Z scale
		// shrinks.
		Bottle.transform.parent = firCube.transform;
		scaleEffect.gameObject.SetActive (true);
		_xScale += 1.5f * Time.deltaTime;
		_zScale += 1.5f * Time.deltaTime;
		_yScale -= 1.5f * Time.deltaTime;
		// Starting from 3 on each axis, the clamp hits after one second, with Y at 1.5 and X and Z
		// at 4.5.
		if (_yScale <= 1.5f) {
			_xScale = 4.5f;
			_zScale = 4.5f;
			_yScale = 1.5f;
		}
		Bottle.transform.localScale = new Vector3 (_xScale, _yScale, _zScale);
	}
	//按下方块
	private void _doCubeScale ()
	{
		_zCubeScale -= 0.5f * Time.deltaTime;
		if (_zCubeScale <= 0.5f) {
			_zCubeScale = 0.5f;
		}
		firCube.transform.localScale = new Vector3 (firCube.transform.localScale.x, firCube.transform.localScale.y, _zCubeScale);
	}

	//松开时恢复瓶子并跳跃
	private void _doBottleRecJumpRotate ()
	{
		Bottle.transform.parent = null;
		scaleEffect.gameObject.SetActive (false);
		_xScale = 3.0f;
		_yScale = 3.0f;
		_zScale = 3.0f;
		Bottle.transform.DOScale (3.0f, 0.4f);

		if (_roll < 0.5f) {
			_bottleNextPos.z -= _pressDuration;
			Bottle.transform.DORotate (new Vector3 (-360, 0, 0), 0.3f, RotateMode.FastBeyond360);
		} else {
			_bottleNextPos.x += _pressDuration;
			Bottle.transform.DORotate (new Vector3 (0, 0, -360), 0.3f, RotateMode.FastBeyond360);
		}
		// The += keeps the raised power in the field until it is reset. With a press time of 2,
		// the bottle moves 2 units and jumps with power 2.4.
		Bottle.transform.DOJump (_bottleNextPos, _jumpPower += _pressDuration * 0.2f, 1, 0.3f).OnComplete (() => {
			_colliderDetection ();
		});
	}

	//碰撞检测
	private void _colliderDetection ()
	{
		if (isTriggered) {
			AudioManager.Instance.playWhichAudio (1);
			// Landing back on the same cube only re-arms input, with no score.
			if (!_isSameStand ()) 
			{
				_jumpFinished ();
				GameData.updateScore (_isCenter ());
				UIController.Instance.showScorePanel (_isCenter ());
			} else {
				_pressDuration = 0;
				_jumpPower = 2;
				_isMoveFinished = false;
			}
		} 
		else {
			AudioManager.Instance.playWhichAudio (4);
			// Turning off kinematic lets physics topple the bottle before the panel appears 0.6 s
			// later.
			Bottle.transform.GetChild (PlayerPrefs.GetInt ("SELECTED", 0)).GetComponent<Rigidbody> ().isKinematic = false;
			GameState.state = GameState.State.Over;
			Invoke ("_showWhichPanel", 0.6f);
		}
	}

	//显示哪个panel
	private void _showWhichPanel ()
	{
		if (GameData.Score >= 5 && !UIController.Instance.onceRevived) {
			UIController.Instance.showRevivePanel ();
		} else {
			UIController.Instance.showOverPanel ();
		}
	}

	//方块恢复
	private void _doCubeRecovery ()
	{
		_zCubeScale = 1;
		firCube.transform.DOScaleZ (1, 0.4f).SetEase (Ease.OutBounce);
	}

	//跳跃结束后
	private void _jumpFinished ()
	{
		// Offsets of the bottle from the target cube's centre, read by _isCenter and used below to
		// realign the bottle.
		_deltaX = Bottle.transform.position.x - secCube.transform.position.x;
		_deltaZ = Bottle.transform.position.z - secCube.transform.position.z;

		_isCenter ();
		// The first move covers half the old gap on the old axis. After _roll is redrawn and the
		// next cube is spawned, the second move covers half the new gap on the new axis, keeping
		// the camera between the cubes.
		_doCameraMove (_distance / 2);
		_pressDuration = 0;
		_jumpPower = 2;
		_isMoveFinished = false;
		_roll = _random (0, 1);
		// Removing the offset on the axis across the new direction puts the jump target back on
		// the line the new cube is spawned along.
		if (_roll < 0.5f) {
			_bottleNextPos.x -= _deltaX;
		} else {
			_bottleNextPos.z -= _deltaZ;
		}
		_spawnNewCube ().transform.DOLocalMoveY (0, 0.4f).SetEase (Ease.OutBounce).OnComplete (() => {
			_diamondAppear ();
		});
		_doCameraMove (_distance / 2);
	}

	//产生新方块
	private GameObject _spawnNewCube ()
	{
		int index = UnityEngine.Random.Range (0, 20);
		// Skipping the two latest indexes keeps the cube being stood on, and the one before it,
		// from being moved.
		while (index == _lastCubeIndex || index == _secondLastCubeIndex)
			index = UnityEngine.Random.Range (0, 20);
		_secondLastCubeIndex = _lastCubeIndex;
		_lastCubeIndex = index;
		// Slot 20 holds the oldest of the three recent cubes, and it is hidden and removed before
		// the new cube is appended. This keeps the list at 23 entries from the third spawn on.
		if (cubeList.Count >= 23) {
			cubeList [20].SetActive (false);
			cubeList.RemoveAt (20);
		}
		cubeList [index].SetActive (true);
		GameObject target = cubeList [index];
		cubeList.Add (target);
		if (cubeList.Count >= 22) {
			firCube = cubeList [cubeList.Count -2];
			_zCubeScale = firCube.transform.localScale.z;
			float firExtentX = firCube.GetComponent<Renderer> ().bounds.extents.x;
			float firExtentZ = firCube.GetComponent<Renderer> ().bounds.extents.z;
			float firHalfExtent = firExtentX >= firExtentZ ? firExtentX : firExtentZ;
			secCube = cubeList [cubeList.Count - 1];
			float secExtentX = secCube.GetComponent<Renderer> ().bounds.extents.x;
			float secExtentZ = secCube.GetComponent<Renderer> ().bounds.extents.z;
			float secHalfExtent = secExtentX >= secExtentZ ? secExtentX : secExtentZ;
			// The lower bound is the larger horizontal half-size of each cube plus 0.3, so the
			// cubes do not overlap. With halves of 0.5 and 0.6, the gap is drawn from 1.4 to 3.2.
			_distance = UnityEngine.Random.Range (0.3f + firHalfExtent + secHalfExtent, 3.2f);
			_cubeNextPos.y = 4f;
			whitePoint.transform.parent = secCube.transform;
			whitePoint.transform.localPosition = new Vector3 (0, 0, 1.02f);
		}
		if (_roll < 0.5) {
			target.transform.rotation = Quaternion.Euler (-90, 90, 0);
			_cubeNextPos.z -= _distance;
			_diamondNextPos.z = _cubeNextPos.z;
			_diamondNextPos.x = _cubeNextPos.x;
		} else {
			target.transform.rotation = Quaternion.Euler (-90, 0, 0);
			_cubeNextPos.x += _distance;
			_diamondNextPos.x = _cubeNextPos.x;
			_diamondNextPos.z = _cubeNextPos.z;
		}
		target.transform.position = _cubeNextPos;
		return target;
	}

	#region 钻石显示
	IEnumerator delayDestroyDiamond (int delay)
	{
		// Hides the diamond after the delay and reopens the one-in-four roll, whether or not the
		// diamond was collected.
		yield return new WaitForSeconds (delay);
		Diamond.SetActive (false);
		_appearRate = 0;
	}

	private void _diamondAppear ()
	{
		int random = UnityEngine.Random.Range (_appearRate, 4);
		if (random == 0) {
			Diamond.SetActive (true);
			Diamond.transform.localScale = new Vector3 (0, 0, 0);
			Diamond.transform.position = new Vector3 (_diamondNextPos.x, 1.2f, _diamondNextPos.z);
			Diamond.transform.DOScale (25f, 0.3f);
			Diamond.transform.DOLocalRotate (new Vector3 (0, 360f, 0), 5, RotateMode.FastBeyond360);
			_appearRate = 1;
			StartCoroutine (delayDestroyDiamond (4));
		}
	}
	#endregion

	/// <summary>
	/// 判断是否是相同的板子
	/// </summary>
	/// <returns><c>true</c>, if same stand was ised, <c>false</c> otherwise.</returns>
	private bool _isSameStand ()
	{
		_previousStandIndex = _currentStandIndex;
		_currentStandIndex = RaycastController.Instance.currentTargetToInt ();
		if (_currentStandIndex == _previousStandIndex)
			return true;
		return false;
	}

	/// <summary>
	/// 判断是否落在中心
	/// </summary>
	/// <returns><c>true</c>, if center was ised, <c>false</c> otherwise.</returns>
	private bool _isCenter ()
	{
		// A landing counts as centred when both deltas from _jumpFinished are within 0.1, so
		// _jumpFinished must run first.
		if (Mathf.Abs (_deltaX) <= 0.1f && Mathf.Abs (_deltaZ) <= 0.1f) {
			AudioManager.Instance.playWhichAudio (2);
			return true;
		}
		return false;
	}
    
	//选择瓶子
	public void selectWhichBottle (int which, int count)
	{
		for (int i = 0; i < count; i++) {
			Bottle.transform.GetChild (i).gameObject.SetActive (false);
		}
		Bottle.transform.GetChild (which).gameObject.SetActive (true);
	}

	//复活游戏
	public void reviveGame ()
	{
		// Puts the bottle back above firCube, undoes the physics tumble and drops it again; input
		// reopens when the drop ends.
		Bottle.transform.GetChild (PlayerPrefs.GetInt ("SELECTED", 0)).GetComponent<Rigidbody> ().Sleep ();
		_pressDuration = 0;
		_jumpPower = 2f;
		_bottleNextPos.x = firCube.transform.position.x;
		_bottleNextPos.z = firCube.transform.position.z;
		int selected = PlayerPrefs.GetInt ("SELECTED", 0);
		Bottle.transform.GetChild (selected).GetComponent<Rigidbody> ().isKinematic = true;
		Bottle.transform.position = new Vector3 (firCube.transform.position.x, 6, firCube.transform.position.z);
		Bottle.transform.GetChild (selected).localRotation = Quaternion.Euler (270, 0, 0);
		Bottle.transform.GetChild (selected).localPosition = new Vector3 (0, 0, 0);
		Bottle.transform.DOLocalMoveY (1.01f, 0.7f).SetEase (Ease.OutBounce).OnComplete (() => {
			_isMoveFinished = false;
		});
	}

	//重置瓶子
	public void resetBottle ()
	{
		// Same reset as reviveGame, but the bottle is placed directly at height 1 with no drop and
		// without re-arming input.
		Bottle.transform.GetChild (PlayerPrefs.GetInt ("SELECTED", 0)).GetComponent<Rigidbody> ().Sleep ();
		int selected = PlayerPrefs.GetInt ("SELECTED", 0);
		Bottle.transform.GetChild (selected).GetComponent<Rigidbody> ().isKinematic = true;
		Bottle.transform.position = new Vector3 (firCube.transform.position.x, 1, firCube.transform.position.z);
		Bottle.transform.GetChild (selected).localRotation = Quaternion.Euler (270, 0, 0);
		Bottle.transform.GetChild (selected).localPosition = new Vector3 (0, 0, 0);
	}

}
