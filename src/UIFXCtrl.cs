/*
 * Plays short DOTween effects on UI objects. Each component picks one effect through FX and runs
 * it on its own transform, either when its Button is clicked or when another script calls
 * onFxStart. Instance holds whichever UIFXCtrl ran Awake last. rockOBJ and zoomOBJ apply the same
 * kind of motion to any transform passed in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIFXCtrl : MonoBehaviour
{

    public static UIFXCtrl Instance;

    public enum FXType
    {
        none,
        zoom,
        shake,
        rock,
        fade,
        blink,
        color
    }

    public FXType FX;

    void Awake()
    {
        Instance = this;
    }


    // Use this for initialization
    void Start()
    {
        // Objects without a Button can still play their effect through onFxStart; only
        // click-triggering is skipped.
        if (transform.GetComponent<Button>())       //若为按钮添加特效播放函数
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }
        else
        {
            Debug.Log("不是按钮");
        }
    }

    private void OnClick()
    {
        Debug.Log("点击");
        onFxStart(null);
    }

    public void onFxStart(TweenCallback action)
    {
        Sequence Seq = DOTween.Sequence();
        // Only zoom and rock build tweens and call action on completion. For none, shake, fade,
        // blink and color, the callback never runs.
        switch (FX)
        {
            case FXType.none:
                Debug.LogError("未指定特效");
                break;
            /***************具有代表性的特效**********************/
            case FXType.zoom:
                // One pass takes 0.05 + 0.1 + 0.05 = 0.2 seconds, scaling to 1.1, then 0.9, then
                // back to 1. Four loops take 0.8 seconds before action runs.
                Seq.Append(
                        transform.DOScale(1.1f, 0.05f)
                        )
                        .Append(
                            transform.DOScale(0.9f, 0.1f)
                        )
                        .Append(
                            transform.DOScale(1f, 0.05f)
                        )
                        .SetLoops(4).OnComplete(action);
                break;
            case FXType.shake:
                
                break;
            case FXType.rock:
                Seq.Append(
                        transform.DORotate(new Vector3(0, 0, 25), 0.05f)
                        )
                        .Append(
                            transform.DORotate(new Vector3(0, 0, -25), 0.1f)
                        )
                        .Append(
                            transform.DORotate(new Vector3(0, 0, 0), 0.05f)
                        )
                        .SetLoops(4).OnComplete(action);
                break;
            case FXType.fade:
                break;
            case FXType.blink:
                break;
            case FXType.color:
                break;
            /***************具有代表性的特效**********************/
            default:
                Debug.LogError("不包含此特效，请自行添加在此脚本");
                break;
        }
    }
    public void rockOBJ(Transform trans,float value,int loops)
    {
        if(trans == null)
        {
            Debug.LogError("对象不存在！");
            return;
        }
        Sequence Seq = DOTween.Sequence();
        // Rotates on z to value, then to -value, then back to 0, taking 0.2 seconds per pass and
        // repeating loops times.
        Seq.Append(
                    trans.DORotate(new Vector3(0, 0, value), 0.05f)
                    )
            .Append(
                trans.DORotate(new Vector3(0, 0, -value), 0.1f)
            )
            .Append(
                trans.DORotate(new Vector3(0, 0, 0), 0.05f)
            )
            .SetLoops(loops);
    }

    public void zoomOBJ(Transform trans,float speed,float offset)
    {
        if (trans == null)
        {
            Debug.LogError("对象不存在！");
            return;
        }
        float zoomNum = Time.timeSinceLevelLoad;
        zoomNum= zoomNum * speed;
        // Time since level load, multiplied by speed, picks the direction. With speed 1 at 3.4
        // seconds, 3.4 % 2 = 1.4 truncates to 1, so the target is 1 - offset * 0.5, which is 0.9
        // for offset 0.2. Each call starts a new one-second scale tween.
        if ((int)(zoomNum%2) == 0)
        {
            trans.DOScale(1+offset*0.5f, 1);
        }
        else if ((int)zoomNum % 2 == 1)
        {
            trans.DOScale(1-offset*0.5f, 1);
        }
    }
}
