/*
 * Generic base that gives a component type one shared instance surviving scene loads. Instance
 * returns the cached object, else searches the scene, else creates a new GameObject carrying T.
 * Awake registers the first copy to wake, keeps its GameObject across loads, and destroys the
 * GameObject of any later copy; _instance is static per closed type T.
 */
using UnityEngine;

/// <summary>
/// 持久单例类
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;
    protected bool _enabled;

    //实例属性
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // Outside play mode Awake neither registers nor destroys anything.
        if (!Application.isPlaying)                                                 //判断是否在运行
            return;

        if (_instance == null)                                                      //判断单例是否合法，合法的已赋值
        {
            _instance = this as T;                                                  //合法，单例赋值
            DontDestroyOnLoad(gameObject);                                          //合法，关联节点跨场景加载
            _enabled = true;                                                        //合法，切换状态启动
        }
        else
        {
            if (this != _instance)                                                  //不合法，侵入节点销毁            
                Destroy(gameObject);
        }
    }
}
