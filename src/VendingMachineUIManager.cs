/*
 * Shows a vending machine where the player trades coin items for other items. Init reads every
 * vending DB row into one item list per machine type, and ResetMachine shows the list for
 * eVendingType in the itemGroupPosScript grid. KeyInputCoroutine polls keys every 0.01 seconds to
 * move the selection marker, buy, or close. Buying checks inventory space and coins and asks for
 * confirmation. Coins are removed and the item is added only when the later result message is
 * closed. showErrorMessage, which dialog callbacks set and clear, pauses the key loop while a
 * dialog is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VendingMachineUIManager : UiBase
{
    /// <summary>
    /// Ids looked up in the text and item tables; coinId names the item whose count is the player's
    /// money.
    /// </summary>
    const string wonString = "S_S_26";
    const string coinId = "I_1";
    const string needCoinTextId = "N_17";
    const string needBackSpaceId = "S_S_8";
    const string checkItemPurchaseTextId = "N_15";
    const string itemGetTextId = "N_16";

    [SerializeField]
    InventoryItemPosGroup itemGroupPosScript;
    [SerializeField]
    List<Item>[] _VendingItemList;

    [SerializeField]
    E_VendingType eVendingType = E_VendingType.A;
    [SerializeField]
    GameObject[] goVendingMachine;
    [SerializeField]
    UILabel itemTitle;
    [SerializeField]
    UILabel itemDes1;
    [SerializeField]
    UILabel itemDes2;
    [SerializeField]
    UITexture uiTexture;
    [SerializeField]
    UILabel userCoinLabel;

    /// <summary>
    /// Index into both the itemGroupPosScript grid and the current machine's item list; the grid
    /// can have more slots than there are items.
    /// </summary>
    [SerializeField]
    int selectedItemNum = 0;
    [SerializeField]
    GameObject goSelectedItem;

    /// <summary>
    /// True while a message or prompt is open; KeyInputCoroutine skips input while it is set.
    /// </summary>
    bool showErrorMessage = false;

    /// <summary>
    /// MAX is the number of real types and sizes the list array and its loops.
    /// </summary>
    public enum E_VendingType
    {
        A = 0,
        B = 1, 
        MAX = 2,
    }

    public void SetType(E_VendingType eType)
    {
        eVendingType = eType;
    }
    /// <summary>
    /// If ItemManager is missing, nothing is opened. The coroutine is started by name so that Hide
    /// can stop it with StopCoroutine using the same name.
    /// </summary>
    public override void Show()
    {
        if (ItemManager.Instance == null)
        {
            Utility.LogError("ItemManager Null");
            return;
        }

        UiManager.Instance.PlayerUIShowMode(true);
        UiManager.Instance.SetMiddleBottomActive(false);

        Init();

        StartCoroutine("KeyInputCoroutine");
    }

    /// <summary>
    /// Reverses the player UI and middle-bottom UI changes made in Show, stops input polling, then
    /// destroys the object.
    /// </summary>
    public override void Hide()
    {
        UiManager.Instance.PlayerUIShowMode(false);
        UiManager.Instance.SetMiddleBottomActive(true);
        StopCoroutine("KeyInputCoroutine");
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Rows are grouped by comparing their type text with the enum names, so a row whose type is
    /// neither A nor B is skipped. Each item gets a count of 1 and the price from its row.
    /// </summary>
    void Init()
    {
        GoogleFu.VendingMachineList vendingMachineList;
        vendingMachineList = DBRoader.Instance.GetVendingMachineListDB();

        if (_VendingItemList == null)
        {
            _VendingItemList = new List<Item>[(int)E_VendingType.MAX];
            for (int n = 0; n < (int)E_VendingType.MAX; n++)
            {
                _VendingItemList[n] = new List<Item>();
            }
        }
        else
        {
            for (int n = 0; n < (int)E_VendingType.MAX; n++)
            {
                _VendingItemList[n].Clear();
            }
        }
        itemGroupPosScript.SetHideItem();

        //리스트 세팅
        for (int n = 0; n < vendingMachineList.Rows.Count; n++)
        {
            Item item = new Item();
            item.id = vendingMachineList.Rows[n]._itemid;
            item.itemRow = DBRoader.Instance.GetItemDB().GetRow(item.id);
            item.price = vendingMachineList.Rows[n]._price;
            item.count = 1;

            if (vendingMachineList.Rows[n]._vendingtype.Equals(E_VendingType.A.ToString()))
            {
                _VendingItemList[(int)E_VendingType.A].Add(item);
            }
            else if (vendingMachineList.Rows[n]._vendingtype.Equals(E_VendingType.B.ToString()))
            {
                _VendingItemList[(int)E_VendingType.B].Add(item);
            }
        }

        itemGroupPosScript.Init();
        ResetMachine();

        ResetUserCoin();

        // The selection starts at slot 0 and the marker is placed on it.
        selectedItemNum = 0;
        goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);
    }

    /// <summary>
    /// Hides every grid slot, activates only the machine object for the current type, and shows one
    /// icon per item in the first slots, in list order.
    /// </summary>
    void ResetMachine()
    {
        if (_VendingItemList == null)
        {
            Utility.LogError("_InventoryItemList == null");
            return;
        }

        itemGroupPosScript.SetHideItem();
        int nVendingType = (int)eVendingType;


        for (int n = 0; n < (int)E_VendingType.MAX; n++)
        {
            goVendingMachine[n].SetActive(nVendingType == n ? true : false);
        }

        for (int n = 0; n < _VendingItemList[nVendingType].Count; n++)
        {
            itemGroupPosScript.SetItemActive(n, true);
            itemGroupPosScript.SetSpriteName(n, _VendingItemList[nVendingType][n].id);
        }

        ResetItemDes();
    }

    /// <summary>
    /// Moves within the grid using GetNextLineCount as the row width and GetMaxCount as the slot
    /// count; any move that would leave the grid is ignored. With rows of 4 and 8 slots, UP from 5
    /// gives 1, while DOWN from 5 would give 9 and is skipped.
    /// </summary>
    void MoveSelected(Inventory.E_MovePos eMovePos)
    {
        switch (eMovePos)
        {
            case Inventory.E_MovePos.LEFT:
                if (selectedItemNum > 0)
                {
                    selectedItemNum--;
                }
                break;
            case Inventory.E_MovePos.RIGHT:
                if (selectedItemNum < itemGroupPosScript.GetMaxCount() - 1)
                {
                    selectedItemNum++;
                }
                break;
            case Inventory.E_MovePos.UP:
                if (selectedItemNum - itemGroupPosScript.GetNextLineCount() >= 0)
                {
                    selectedItemNum -= itemGroupPosScript.GetNextLineCount();
                }
                break;
            case Inventory.E_MovePos.DOWN:
                if (selectedItemNum + itemGroupPosScript.GetNextLineCount() < itemGroupPosScript.GetMaxCount())
                {
                    selectedItemNum += itemGroupPosScript.GetNextLineCount();
                }
                break;
            default:
                break;
        }

        goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);
        ResetItemDes();
    }

    /// <summary>
    /// Selects the slot whose stored position exactly equals the clicked object's position, then
    /// moves the marker to that object.
    /// </summary>
    void ClickItemObject(GameObject go)
    {
        for (int n = 0; n < itemGroupPosScript.GetMaxCount(); n++)
        {
            if (itemGroupPosScript.GetItemPos(n).Equals(go.transform.position))
            {
                selectedItemNum = n;
                break;
            }
        }
        goSelectedItem.transform.position = go.transform.position;
        ResetItemDes();
    }

    /// <summary>
    /// A selection past the end of the current list clears the text and hides the icon. Otherwise
    /// it shows two description texts, the item name followed by a colour-tagged price, and the
    /// icon loaded from Resources by item id.
    /// </summary>
    void ResetItemDes()
    {

        List<Item> purchaseList = _VendingItemList[(int)eVendingType];
        if (purchaseList == null || purchaseList.Count - 1 < selectedItemNum)
        {
            itemTitle.text = string.Empty;
            itemDes1.text = string.Empty;
            itemDes2.text = string.Empty;
            uiTexture.mainTexture = null;
            uiTexture.gameObject.SetActive(false);
            return;
        }

        GoogleFu.ItemDataRow itemRow = purchaseList[selectedItemNum].itemRow;
        itemDes1.text = DBRoader.Instance.GetText(itemRow._descriptiontext1);
        itemDes2.text = DBRoader.Instance.GetText(itemRow._descriptiontext3);
        // The 0,0 format pads to at least two digits and groups thousands, so 1500 shows as 1,500
        // under comma grouping and 5 shows as 05.
        string strPrice = string.Format("{0:0,0}{1}", purchaseList[selectedItemNum].price, "￦");
        itemTitle.text = DBRoader.Instance.GetText(itemRow._itemnameid) + " " + "[ff0101]" + strPrice;

        uiTexture.gameObject.SetActive(true);
        //아이콘 이미지 출력
        string loadPath = "Coma/Texture/Inventory/Item/Items/" + purchaseList[selectedItemNum].id;
        Texture2D tex = Resources.Load(loadPath, typeof(Texture2D)) as Texture2D;
        uiTexture.mainTexture = tex;
    }

    /// <summary>
    /// Returns null for any type other than A or B, which callers log as an error.
    /// </summary>
    List<Item> GetCurVendingItemList()
    {
        if (eVendingType == E_VendingType.A)
            return _VendingItemList[(int)E_VendingType.A];
        else if (eVendingType == E_VendingType.B)
            return _VendingItemList[(int)E_VendingType.B];

        return null;
    }

    /// <summary>
    /// Money is the coin item count times the coin item's _addvalue, so 12 coins with an _addvalue
    /// of 100 give 1200. Amounts up to 100 use a plain format with no padding or space, so 0 shows
    /// as 0 rather than 00.
    /// </summary>
    void ResetUserCoin()
    {
        int itemCoin = ItemManager.Instance.GetItemCount(coinId);
        int itemPlusValue = DBRoader.Instance.GetItemDB().GetRow(coinId)._addvalue;
        int curCoin = itemCoin * itemPlusValue;

        string format = "{0:0,0} {1}";
        if(curCoin <= 100)
        {
            format = "{0}{1}";
        }

        string strUserCoin = string.Format(format, curCoin, "￦");
        userCoinLabel.text = strUserCoin;
    }

    /// <summary>
    /// Runs after the purchase is confirmed. The exchange happens in the close callback of the
    /// result message: the needed coins are recomputed from the price and removed, the item is
    /// added, and the money label is refreshed. Closing the message also clears showErrorMessage,
    /// which resumes key input.
    /// </summary>
    void ShowItemGetMessage()
    {
        DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(itemGetTextId), null, () =>
        {
            showErrorMessage = false;

            List<Item> currentVendingList = GetCurVendingItemList();
            if (currentVendingList == null)
            {
                Utility.LogError("currentVendingList Null");
                return;
            }

            int addValue = DBRoader.Instance.GetItemDB().GetRow(coinId)._addvalue;
            // Integer division: a price of 1500 with an _addvalue of 100 takes 15 coin items.
            int needCoin = currentVendingList[selectedItemNum].price / addValue;
            ItemManager.Instance.RemoveItem(coinId, needCoin);
            ItemManager.Instance.AddItemAndEffectSound(currentVendingList[selectedItemNum].id, currentVendingList[selectedItemNum].count);
            ItemManager.Instance.ResetItemViewInfo();

            ResetUserCoin();
        }, false);
    }

    /// <summary>
    /// Checks that a valid item is selected, then that the player holds enough coin items and that
    /// the inventory can take the item. When both checks fail, only the full-inventory message is
    /// shown.
    /// </summary>
    void PurchaseItem()
    {
        List<Item> currentVendingList = GetCurVendingItemList();
        if (currentVendingList == null)
        {
            Utility.LogError("CurrentVendingList Null");
            return;
        }

        if (selectedItemNum < 0 || currentVendingList.Count <= selectedItemNum)
        {
            Utility.LogError("SelectedItemNumber Error");
            return;
        }

        int curPlayerCoin = ItemManager.Instance.GetItemCount(coinId);
        int addValue = DBRoader.Instance.GetItemDB().GetRow(coinId)._addvalue;
        int needCoin = currentVendingList[selectedItemNum].price / addValue;

        if (curPlayerCoin < needCoin || ItemManager.Instance.IsFullItem(currentVendingList[selectedItemNum], 1))
        {
            if(ItemManager.Instance.IsFullItem(currentVendingList[selectedItemNum], 1))
            {
                DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(needBackSpaceId), () =>
                {
                    showErrorMessage = true;
                }, () =>
                {
                    showErrorMessage = false;
                }, false);

                Utility.Log("Player Item Max");
                return;
            }

            DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(needCoinTextId), () =>
            {
                showErrorMessage = true;
            }, () =>
            {
                showErrorMessage = false;
            }, false);

            Utility.Log("Player Coin not Buy Item");

            return;
        }

        // On Yes, showErrorMessage stays true through the 0.1 second delay until the result
        // message closes, so input stays paused for the whole purchase. On No it is cleared at
        // once.
        DialogueManager.Instance.ShowYesNoMessage(DBRoader.Instance.GetText(checkItemPurchaseTextId), () =>
        {
            showErrorMessage = true;
        },
        null,
        () =>
        {
            Debug.Log("selectYes");
            Invoke("ShowItemGetMessage", 0.1f);
        },
        ()=>
        {
            showErrorMessage = false;
            Debug.Log("selectNo");
        }, false);
    }

    /// <summary>
    /// isExit is never set inside the loop, so the coroutine runs until Hide stops it or the object
    /// is destroyed. The continue after a purchase skips the back-key check for that tick.
    /// </summary>
    IEnumerator KeyInputCoroutine()
    {
        bool isExit = false;
        while (!isExit)
        {
            yield return new WaitForSeconds(0.01f);
            if(showErrorMessage)
            {
                continue;
            }

            if (SettingManager.PlayerInstance().OnUpKey())
            {
                MoveSelected(Inventory.E_MovePos.UP);
            }

            if (SettingManager.PlayerInstance().OnRightKey())
            {
                MoveSelected(Inventory.E_MovePos.RIGHT);
            }

            if (SettingManager.PlayerInstance().OnLeftKey())
            {
                MoveSelected(Inventory.E_MovePos.LEFT);
            }

            if (SettingManager.PlayerInstance().OnDownKey())
            {
                MoveSelected(Inventory.E_MovePos.DOWN);
            }

            if (SettingManager.PlayerInstance().OnInteractionKey())
            {
                PurchaseItem();
                continue;
            }

            if (SettingManager.PlayerInstance().OnEventBackKey())
            {
                UiManager.Instance.CurrentUiHide();
            }
        }
    }
}
