/*
 * Detects what lies beneath this object by casting five downward rays, one from its position and
 * four offset by _rayDistance along +x, −x, +z and −z, against the "Cube" layer only. During the
 * Play game state, Update rebuilds the rays from the current position each frame and reports to
 * GameController whether any ray hit. currentTargetToInt can be called in any state and turns the
 * name of the hit object into an integer. Both methods share the _hitInfo field, which keeps the
 * latest hit, and Instance finds or creates the single component.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("CustomComponents/RaycastController")]
public class RaycastController : MonoBehaviour
{
    #region Static variables

    /// <summary>
    /// 静态常量
    /// </summary>
    const string TARGET_LAYER_NAME = "Cube";                //检测的物体所在的图层

    /// <summary>
    /// 静态变量
    /// </summary>
    private static readonly object _lock = new object();    //线程锁
    private static RaycastController _instance;

    #endregion

    #region Non-static variables

    /// <summary>
    /// 序列化变量
    /// </summary>
    [SerializeField]
    private float _maxRayLength = 1f;
    /// <summary>
    /// Horizontal offset of the four side rays from the centre; with 0.02 they start at x±0.02 and
    /// z±0.02, a small plus shape, so an object is still found when the centre ray just misses its
    /// edge. Hits count only within _maxRayLength below each origin.
    /// </summary>
    [SerializeField]
    private float _rayDistance = 0.02f;

    /// <summary>
    /// 属性
    /// </summary>
    public static RaycastController Instance
    {
        get
        {
            if (_instance == null)
            {
                // The find-or-create step runs inside the lock; FindObjectOfType returns a
                // component already in the scene before a new GameObject is made for it.
                lock (_lock)
                {
                    _instance = FindObjectOfType<RaycastController>();
                    if (_instance == null)
                    {
                        _instance = new GameObject().AddComponent<RaycastController>();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 私有变量
    /// </summary>
    private LayerMask _targetLayerMask;
    private int _targetLayerMaskValue;
    private RaycastHit _hitInfo;
    
    private List<Ray> _rayList = new List<Ray>();

    private RaycastController() { }

    #endregion

    private void Awake()
    {
        // NameToLayer gives the layer index, and shifting 1 by it gives a one-bit mask; e.g. layer
        // 8 becomes 256, which every cast below passes as its layer mask.
        _targetLayerMask = 1 << LayerMask.NameToLayer(TARGET_LAYER_NAME);
        _targetLayerMaskValue = _targetLayerMask.value;
        //赋予各个光线初始位置为自己
        _rayList.Add(new Ray(transform.position, Vector3.down));    
        _rayList.Add(new Ray(new Vector3(transform.position.x + _rayDistance,
                                            transform.position.y,
                                            transform.position.z), Vector3.down));
        _rayList.Add(new Ray(new Vector3(transform.position.x - _rayDistance,
                                            transform.position.y,
                                            transform.position.z), Vector3.down));
        _rayList.Add(new Ray(new Vector3(transform.position.x,
                                            transform.position.y,
                                            transform.position.z + _rayDistance), Vector3.down));
        _rayList.Add(new Ray(new Vector3(transform.position.x,
                                            transform.position.y,
                                            transform.position.z - _rayDistance), Vector3.down));
    }

    void Update()
    {
        // Outside the Play state no rays are cast and GameController.isTriggered keeps its last
        // value.
        if (GameState.state == GameState.State.Play)
        {         
            //更新光线位置
            _rayList[0] = new Ray(transform.position, Vector3.down);          
            _rayList[1] = new Ray(new Vector3(transform.position.x + _rayDistance,
                                                transform.position.y,
                                                transform.position.z), Vector3.down);
            _rayList[2] = new Ray(new Vector3(transform.position.x - _rayDistance,
                                                transform.position.y,
                                                transform.position.z), Vector3.down);
            _rayList[3] = new Ray(new Vector3(transform.position.x,
                                                transform.position.y,
                                                transform.position.z + _rayDistance), Vector3.down);
            _rayList[4] = new Ray(new Vector3(transform.position.x,
                                                transform.position.y,
                                                transform.position.z - _rayDistance), Vector3.down);

            // || stops at the first hit, so rays are tried in the order centre, +x, −x, +z, −z,
            // and _hitInfo then holds the hit of that ray.
            if (Physics.Raycast(_rayList[0], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
                || Physics.Raycast(_rayList[1], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
                || Physics.Raycast(_rayList[2], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
                || Physics.Raycast(_rayList[3], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
                || Physics.Raycast(_rayList[4], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
                )
            {
                // All five editor debug lines end at that one hit point, even when it came from
                // another ray.
                Debug.DrawLine(transform.position, _hitInfo.point, Color.red);
                Debug.DrawLine(new Vector3(transform.position.x + _rayDistance,
                                                transform.position.y,
                                                transform.position.z), _hitInfo.point, Color.red);
                Debug.DrawLine(new Vector3(transform.position.x - _rayDistance,
                                                transform.position.y,
                                                transform.position.z), _hitInfo.point, Color.red);
                Debug.DrawLine(new Vector3(transform.position.x,
                                                transform.position.y,
                                                transform.position.z + _rayDistance), _hitInfo.point, Color.red);
                Debug.DrawLine(new Vector3(transform.position.x,
                                                transform.position.y,
                                                transform.position.z - _rayDistance), _hitInfo.point, Color.red);
                // The flag follows the current frame: true on any hit and set back to false on the
                // next frame with no hit.
                GameController.Instance.isTriggered = true;
            }
            else
            {
              
                GameController.Instance.isTriggered = false;
            }
        }      
    }

    /// <summary>
    /// Rebuilds the rays from the current position rather than reusing Update's, so the answer
    /// matches where the object is at the call, in any game state.
    /// </summary>
    public int currentTargetToInt()
    {
        //更新光线位置
        _rayList[0] = new Ray(transform.position, Vector3.down);
        _rayList[1] = new Ray(new Vector3(transform.position.x + _rayDistance,
                                            transform.position.y,
                                            transform.position.z), Vector3.down);
        _rayList[2] = new Ray(new Vector3(transform.position.x - _rayDistance,
                                            transform.position.y,
                                            transform.position.z), Vector3.down);
        _rayList[3] = new Ray(new Vector3(transform.position.x,
                                            transform.position.y,
                                            transform.position.z + _rayDistance), Vector3.down);
        _rayList[4] = new Ray(new Vector3(transform.position.x,
                                            transform.position.y,
                                            transform.position.z - _rayDistance), Vector3.down);

        if (Physics.Raycast(_rayList[0], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
            || Physics.Raycast(_rayList[1], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
            || Physics.Raycast(_rayList[2], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
            || Physics.Raycast(_rayList[3], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
            || Physics.Raycast(_rayList[4], out _hitInfo, _maxRayLength, _targetLayerMaskValue)
            )
        {
            int current = -1;
            // A hit object named e.g. "12" returns 12; a non-numeric name returns -1, the same
            // value as a miss, so only the log tells the two apart.
            if (int.TryParse(_hitInfo.transform.name,out current))          //如果名字是数字
            {
                return int.Parse(_hitInfo.transform.name);
            }
            else                                                            //否则
            {
                Debug.Log("无法转化!");
                return -1;
            }
        }
        else
        {
            // A miss is logged as an error and returns -1.
            Debug.LogError("未检测到目标");
            return -1;
        }
       
    }

}
