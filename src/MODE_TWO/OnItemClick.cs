/*
 * Turns a store item button into a selection: its number comes from the object's name, and a click
 * hands that number to StorePanelCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MODE_TWO
{
    public class OnItemClick : MonoBehaviour
    {
        #region 变量声明
        private int _currentItem;
        private Text _equipLab;
        private Text _equipedLab;
        #endregion

        private void Awake()
        {
            // Drops the first four characters and parses the rest, e.g. Item7 gives 7; a
            // non-numeric remainder makes int.Parse throw.
            _currentItem = int.Parse(transform.name.Remove(0, 4));
            _equipLab = transform.Find("EquipBG/Text").GetComponent<Text>();
            _equipedLab = transform.Find("EquipedBG/Text").GetComponent<Text>();
        }

        private void OnEnable()
        {
            // Rich text is needed for the size tag in the English label.
            _equipedLab.supportRichText = true;
            if (GameData.isEnglish)
            {
                _equipLab.text = "EQUIP";
                _equipedLab.text = "<size=25>EQUIPED</size>";
            }
        }

        private void Start()
        {
            transform.GetComponent<Button>().onClick.AddListener(OnClick);
        }

        /// <summary>
        /// 按下Item执行操作
        /// </summary>
        private void OnClick()
        {
            StorePanelCtrl.Instance.currentItem = _currentItem;
            StorePanelCtrl.Instance.onItemClick();
        }
    }
}
