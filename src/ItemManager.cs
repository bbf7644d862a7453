/*
 * Drives one store slot for a bottle: its index comes from its GameObject name, and a PlayerPrefs
 * entry "Item" plus that index records whether it is owned (1) or not (0). Start seeds those
 * entries and the selected bottle on first run, shows either the price graphics or the owned
 * badge, and asks StorePanelController to refresh the equipped marker. A click equips an owned
 * bottle, opens the purchase confirmation when coins cover the price, or otherwise opens the
 * get-money panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店里的单个选项操作
/// </summary>
public class ItemManager : MonoBehaviour {
    /// <summary>
    /// Every slot's Awake assigns itself here, so this refers to whichever slot woke last.
    /// </summary>
    public static ItemManager instance;

    //物体短名
    private int _bottleIndex;

    //用以改变显示的四个物体
    private Transform _white;

    private Transform _diamond;

    private Transform _num;

    private Transform _posses;

    //字
    private Text _possesTex;

    private Text _selectTex;

    //记录钱
    private int _moneyGet;

    private int _moneyNeed;

    private int _itemShow;

    void Awake()
    {
        instance = this;
        _white = transform.Find("white");
        _diamond = transform.Find("diamond");
        _num = transform.Find("num");
        _posses = transform.Find("posses");

        _possesTex = transform.Find("posses/Text").GetComponent<Text>();
        _selectTex = transform.Find("choose/Text").GetComponent<Text>();
    }

    /// <summary>
    /// Labels are reset on each enable, so a language change in GameData.isEnglish shows the next
    /// time the slot is enabled.
    /// </summary>
    void OnEnable()
    {
        //根据情况改变字的显示
        if (GameData.isEnglish)
        {
            _possesTex.text = "EQUIP";
            _selectTex.text = "EQUIPED";
        }
        else
        {
            _possesTex.text = "已购买";
            _selectTex.text = "已装备";
        }
    }

    // Use this for initialization
    void Start ()
    {
        //拿到物体短名
        _bottleIndex = int.Parse(transform.name.Remove(0, 4));

        // Drops the first four characters of the name and parses the rest; e.g. a four-character
        // prefix followed by 7 gives index 7, and a name without a trailing integer throws. Bottle
        // 1 starts owned and all others unowned.
        if (!PlayerPrefs.HasKey("Item" + _bottleIndex))
        {
            if (_bottleIndex == 1)              //第一个显示为选中
                PlayerPrefs.SetInt("Item" + _bottleIndex, 1);
            else
                PlayerPrefs.SetInt("Item" + _bottleIndex, 0);      //默认隐藏
        }
        if (!PlayerPrefs.HasKey(GameData.CHOOSE))  //第一次进入商店
        {
            // GameData.CHOOSE holds a zero-based index (_bottleIndex - 1), so 0 means bottle 1.
            PlayerPrefs.SetInt(GameData.CHOOSE, 0);       //关联是否选中存储项
        }

        // Runs after the defaults above, so the slot shows a state that PlayerPrefs now holds.
        _showStoreCase();               //隐藏/显示部分物体
        StorePanelController.instance.showChoose();
    }
	
    private void _showStoreCase()
    {
        _itemShow = PlayerPrefs.GetInt("Item" + _bottleIndex);
        // Stored values other than 0 and 1 leave the four objects as they were.
        switch (_itemShow)
        {
            case 0:                 //未购买
                _white.gameObject.SetActive(true);
                _diamond.gameObject.SetActive(true);
                _num.gameObject.SetActive(true);
                _posses.gameObject.SetActive(false);
                break;
            case 1:
                _white.gameObject.SetActive(false);
                _diamond.gameObject.SetActive(false);
                _num.gameObject.SetActive(false);
                _posses.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    //额外注意，点击金额不够，会提示
    public void onItemClick()
    {
        _showStoreCase();
        // Price grows by 200 per slot and slot 1 is free; e.g. index 4 needs (4 - 1) * 200 = 600
        // coins.
        _moneyNeed = (_bottleIndex - 1) * 200;
        _moneyGet = GameData.readCoins();
        _itemShow = PlayerPrefs.GetInt("Item" + _bottleIndex);
        if (_itemShow > 0)
        {
            AudioManager.Instance.playWhichAudio(5);
            // Equipping stores the zero-based index, e.g. slot 4 saves 3 under GameData.CHOOSE.
            PlayerPrefs.SetInt(GameData.CHOOSE, _bottleIndex - 1);
            PlayerPrefs.SetInt("Item" + _bottleIndex, 1);
            StorePanelController.instance.showChoose();
        }
        else if(_moneyGet >= _moneyNeed)
        {
            AudioManager.Instance.playWhichAudio((int)AudioManager.AudioName.Button);
            StorePanelController.instance.showSureToBuy(_bottleIndex);
        }
        else
        {
            UIController.Instance.showGetMoneyPanel();
        }
        // Runs on every branch, so the coin display refreshes even when nothing was bought.
        StorePanelController.instance.showCoins();   //更新把钱
    }
}
