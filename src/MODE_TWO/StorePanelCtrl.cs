/*
 * Runs the character store, where each child of the scroll content is a card whose state is kept
 * in PlayerPrefs under ITEM plus its index: 0 means unbought, 1 bought and 2 selected. The coin
 * balance is kept under COIN. OnEnable counts the cards and shows the balance before Start fills
 * the card list one card per frame. Clicks buy a card for its index times 100 coins or make it the
 * selected one, and rewarded video callbacks add coins through getReward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MODE_TWO
{
    public class StorePanelCtrl : PersistentSingleton<StorePanelCtrl>
    {
        /// <summary>
        /// onItemClick reads this as both the card index and the basis of its price, so it must be
        /// set before that call.
        /// </summary>
        [HideInInspector] public int currentItem;
        private Text _coinNum;
        private Transform _content;
        private Transform _titleLab;
        private Transform _moneyBG;
        private Transform _backBtn;
        private Transform _scrollView;

        private int _itemCount;
        private readonly string PATH = "PlayerSprites/";
        private readonly string ITEM = "ITEM";
        private readonly string COIN = "COIN";
        /// <summary>
        /// Never assigned, so it keeps the int default 0 and card 0 is marked selected on first
        /// run.
        /// </summary>
        private readonly int DEFAULT_PLAYER;

        /// <summary>
        /// 卡片列表
        /// </summary>
        private List<Transform> _itemList = new List<Transform>();

        protected override void Awake()
        {
            _innerFind();
        }

        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so _itemCount is already set when Start loops
            // over the cards.
            _initValue();
            UIState.state = UIState.State.StoreUI;
            // At a GetScreenSize of 210 or more, the header elements and the scroll view's top
            // edge move to fixed offsets. The scroll view keeps this panel's own horizontal
            // offsetMax.
            if (GameData.GetScreenSize() >= 210)
            {
                _backBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 190f);
                _titleLab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -120f);
                _scrollView.GetComponent<RectTransform>().offsetMax=new Vector2(GetComponent<RectTransform>().offsetMax.x, -175f);
                _moneyBG.GetComponent<RectTransform>().anchoredPosition=new Vector2(-50f, -75f);
            }
        }

        /// <summary>
        /// Yields after each card so sprite loads spread over frames; the card is added first
        /// because _showInStore indexes _itemList.
        /// </summary>
        private System.Collections.IEnumerator Start()
        {
            for (int i = 0; i < _itemCount; i++)
            {
                _itemList.Add(_content.GetChild(i));
                _itemList[i].GetComponent<Image>().sprite= Resources.Load(PATH+i,typeof(Sprite)) as Sprite;
                _showInStore(i);
                yield return null;
            }
        }

        private void _innerFind()
        {
            _content = transform.Find("ScrollView/Viewport/Content");
            _coinNum = transform.Find("MoneyPanel/CoinNum").GetComponent<Text>();
            _titleLab = transform.Find("TitleLab");
            _moneyBG = transform.Find("MoneyPanel");
            _backBtn = transform.Find("BackBtn");
            _scrollView = transform.Find("ScrollView");
        }

        private void _initValue()
        {
            // The count comes from the hierarchy, so adding a child under Content adds a store
            // card.
            _itemCount = _content.childCount;
            showMoney();
            _setDefaultPlayer();
        }

        public void showMoney()
        {
            _coinNum.text = PlayerPrefs.GetInt(COIN, 0).ToString();
        }
        public void onAddBtnClk()
        {
            Advertisement.Instance.GetReward = getReward;
            AudioManager.Instance.btnClkSoundPlay();
            Advertisement.Instance.ShowRewardedVideo();
            GameData.isRevive = false;
        }

        public void onItemClick()
        {
            AudioManager.Instance.btnClkSoundPlay();
            // Owned cards (state 1 or 2) are selected on click: every card at state 2 drops to 1
            // and is redrawn, then this card becomes 2, leaving only it selected.
            if (PlayerPrefs.GetInt(ITEM + currentItem)>=1)
            {
                for (int i = 0; i < _itemCount; i++)
                {
                    if (PlayerPrefs.GetInt(ITEM+i)==2)
                    {
                        PlayerPrefs.SetInt(ITEM+i,1);
                        _showInStore(i);
                    }
                    else
                    {
                        continue;
                    }
                }
                PlayerPrefs.SetInt(ITEM + currentItem, 2);
            }
            else if(PlayerPrefs.GetInt(ITEM+currentItem)==0)
            {
                int coins = PlayerPrefs.GetInt(COIN, 0);
                if (coins >= currentItem * 100)
                {
                    PlayerPrefs.SetInt(ITEM+currentItem,1);
                    updateCoins(-currentItem * 100);
                }
                else
                {
                    UIManager.Instance.showVideoPanel();
                }
            }
            else
            {
                Debug.LogError("数据错误");
                return;
            }

            // For a newly selected card, the state-2 branch of _showInStore also tells GameManager
            // to switch player.
            _showInStore(currentItem);
            showMoney();
        }
        
        private void _setDefaultPlayer()
        {
            // Writes only when the key is absent, so a later selection is not overwritten on each
            // enable.
            if (!PlayerPrefs.HasKey(ITEM+DEFAULT_PLAYER))
            {
                PlayerPrefs.SetInt(ITEM+DEFAULT_PLAYER, 2);
            }
        }

        public void getReward(string message)
        {
            int rewardCoins = 0;
            // The ad callback passes the coin amount as text; a message of 50 adds 50 coins, and
            // non-integer text adds nothing.
            if (int.TryParse(message,out rewardCoins))
            {
                updateCoins(rewardCoins); 
                // Coins are saved at once, but the label refresh and the closing of the video
                // panel wait for the effect's callback.
                UIFXCtrl.Instance.onFxStart(() =>
                {
                    showMoney();
                    if (UIManager.Instance.videoPanel.gameObject.activeSelf)
                    {
                        VideoPanelCtrl.Instance.onNoBtnClk();
                    }
                });
            }
            else
            {
                Debug.Log("广告信息有误！");
            }
        }

        public void updateCoins(int val)
        {
            int coins = PlayerPrefs.GetInt(COIN, 0);
            coins += val;
            PlayerPrefs.SetInt(COIN, coins);
        }

        /// <summary>
        /// 根据商店的数据改变相应礼物的状态
        /// </summary>
        /// <param name="itemIndex"></param>
        private void _showInStore(int itemIndex)
        {
            // Missing keys read as 0, so unsaved cards start unbought; each state shows one of
            // children 0, 1 and 2, and child 0 carries the price text.
            int priceState = PlayerPrefs.GetInt(ITEM+itemIndex, 0);
            switch (priceState)
            {
                case 0:
                    _setOBJVisible(_itemList[itemIndex].GetChild(0), true);
                    _setOBJVisible(_itemList[itemIndex].GetChild(1), false);
                    _setOBJVisible(_itemList[itemIndex].GetChild(2), false);
                    _itemList[itemIndex].GetChild(0).GetChild(1).GetComponent<Text>().text = (itemIndex*100).ToString();
                    break;
                case 1:
                    _setOBJVisible(_itemList[itemIndex].GetChild(0), false);
                    _setOBJVisible(_itemList[itemIndex].GetChild(1), true);
                    _setOBJVisible(_itemList[itemIndex].GetChild(2), false);
                    break;
                case 2:
                    _setOBJVisible(_itemList[itemIndex].GetChild(0), false);
                    _setOBJVisible(_itemList[itemIndex].GetChild(1), false);
                    _setOBJVisible(_itemList[itemIndex].GetChild(2), true);
                    //切换人物选择
                    GameManager.Instance.selectWhichPlayer(itemIndex, _itemCount);
                    break;
                default:
                    Debug.LogError("错误的数据");
                    break;
            }
            
        }
        
        //设置物体是否可见
        private void _setOBJVisible(Transform trans, bool isVis)
        {
            // Uses CanvasGroup rather than SetActive, so hidden marks stay in the layout but are
            // invisible and ignore clicks.
            if (trans.GetComponent<CanvasGroup>()==null)
            {
                Debug.LogError(trans.name + "缺少CanvasGroup组件!");
                return;
            }
            if (isVis)
            {
                trans.GetComponent<CanvasGroup>().alpha = 1;
                trans.GetComponent<CanvasGroup>().interactable = true;
                trans.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                trans.GetComponent<CanvasGroup>().alpha = 0;
                trans.GetComponent<CanvasGroup>().interactable = false;
                trans.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }

        public void onReturnBtnClk()
        {
            // Shrinks the X scale over 0.2 s before deactivating; showStorePanel grows it back to
            // 1 on reopen.
            transform.DOScaleX(0, 0.2f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                UIManager.Instance.mainPanel.gameObject.SetActive(true);
            });
        }
    }
}
