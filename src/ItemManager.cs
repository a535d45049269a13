/*
 * Keeps the player's inventory as a list of Item entries linked to item database rows; AddItem
 * stores each unit as its own entry with count 1. The row's bag tab puts an entry in the inner bag
 * ("B"), the outer bag ("A") or the notes ("C"); each bag holds at most maxBagItemCount entries,
 * and notes are unlimited. AddItem adds units after a capacity check or, with a negative count,
 * removes them. viewItemCount holds a count per database row: SetItemForViewList moves the
 * inventory to match it, then reads it back. Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemManager : MonoBehaviour
{
    //인벤에 들어갈수 있는 최대 아이템 수.
    [SerializeField]
    private List<Item> itemList;
    /// <summary>
    /// Limit on entries per bag tab, counted separately for "B" and "A"; "C" entries are never
    /// limited.
    /// </summary>
    [SerializeField]
    private int maxBagItemCount = 24;
    /// <summary>
    /// Expected to match the _bagtab values of item rows; IsFullItem tests the same letters as
    /// literals.
    /// </summary>
    readonly string innerBagTag = "B";
    readonly string outBagTag = "A";
    readonly string noteTag = "C";
    /// <summary>
    /// One count per item database row, indexed like rowNames and sized once in Init.
    /// </summary>
    public int[] viewItemCount;

    //------------------------------------------------------------------------------------
    //최근에 얻은 아이템 ID //수량상관없이 아묻따 스크립트로 읽어서 활용하기 위해 string 만 사용.
    public string lastGetNoteId = string.Empty;
    /// <summary>
    /// Set by AddItem to the last non-note id added, and cleared when such an item is removed;
    /// lastGetNoteId is set for notes but is not cleared by removal.
    /// </summary>
    public string lastGetInBagItemId = string.Empty;

    public enum E_ItemInvenType
    {
        INNER_BAG,
        OUTER_BAG,
        NOTE,
    }

    public string GetInnerBagTag()
    {
        return innerBagTag;
    }

    public string GetOutterBagTag()
    {
        return outBagTag;
    }

    //------------------------------------------------------------------------------------
    static ItemManager instance_;
    public static ItemManager Instance
    {
        get { return instance_; }
    }

    static void Load(GameObject go)
    {
        instance_ = go.GetComponent<ItemManager>();
    }

    /// <summary>
    /// Publishes Instance and empties the list. It sizes viewItemCount to the current number of
    /// database rows with every count at 0, so call ResetItemViewInfo or SetList before relying on
    /// those counts.
    /// </summary>
    public void Init()
    {
        Load(gameObject);
        if (itemList == null)
        {
            itemList = new List<Item>();
        }
        else
        {
            itemList.Clear();
        }

        GoogleFu.ItemData dataList = DBRoader.Instance.GetItemDB();
        viewItemCount = new int[dataList.rowNames.Length];
        for (int i = 0; i < dataList.rowNames.Length; i++)
        {
            viewItemCount[i] = 0;
        }

        lastGetNoteId = string.Empty;
        lastGetInBagItemId = string.Empty;
    }

    public List<Item> GetList()
    {
        return itemList;
    }

    /// <summary>
    /// Init runs first, so the previous list and last-got ids are reset; then the given list object
    /// becomes the inventory. Each non-null entry's itemRow is looked up again from its id, and the
    /// view counts are taken from the new contents.
    /// </summary>
    public void SetList(List<Item> _itemList)
    {
        GoogleFu.ItemData dataList = DBRoader.Instance.GetItemDB();
        Init();
        itemList = _itemList;
        for(int i=0; i< itemList.Count; i++)
        {
            if (itemList[i] != null)
            {
                itemList[i].itemRow = DBRoader.Instance.GetItemDB().GetRow(itemList[i].id);
            }
        }
        ResetItemViewInfo();
    }

    public bool IsNullItem()
    {
        if (itemList == null)
        {
            return true;
        }
        return false;
    }

    public int GetMaxBagItemCount()
    {
        return maxBagItemCount;
    }

    /// <summary>
    /// Sums count over every entry with this id, since units can be stored as separate entries; a
    /// null or empty id gives 0.
    /// </summary>
    public int GetItemCount(string itemId)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return 0;
        }

        int count = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].id.Equals(itemId))
            {
                count += itemList[i].count;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns -1 rather than 0 for a row number outside the database, which keeps an invalid row
    /// apart from an item that is not held.
    /// </summary>
    public int GetItemCountForRowNum(int rowNum)
    {
        if (rowNum < 0)
        {
            return -1;
        }

        if (DBRoader.Instance.GetItemDB().rowNames.Length <= rowNum)
        {
            return -1;
        }

        string rowName = DBRoader.Instance.GetItemDB().rowNames[rowNum];

        return GetItemCount(rowName);
    }

    /// <summary>
    /// The sound plays whenever AddItem reports success, including a negative count that removes
    /// items.
    /// </summary>
    public bool AddItemAndEffectSound(string itemId, int count)
    {
        bool isAdd = AddItem(itemId, count);

        if(isAdd)
        {
            AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.ITEM_GET);
        }

        return isAdd;
    }

    /// <summary>
    /// Builds a temporary single-unit item so the overload below can read its bag tab; a null or
    /// empty id is never full.
    /// </summary>
    public bool IsFullItem(string itemId, int addCount)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return false;
        }
        Item item = new Item();
        item.id = itemId;
        item.itemRow = DBRoader.Instance.GetItemDB().GetRow(itemId);
        item.count = 1;
        return IsFullItem(item, addCount);
    }

    /// <summary>
    /// 인벤토리 여유 검사.
    /// </summary>
    public bool IsFullItem(Item item ,int addCount)
    {
        if (item == null)
        {
            return false;
        }

        string invenTag = item.itemRow._bagtab;
        // Counts entries, not units, on the item's bag tab; a null item is reported as not full.
        int bagItemCount = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].itemRow._bagtab.Equals(invenTag))
            {
                bagItemCount++;
            }
        }

        switch (invenTag)
        {
            case "B":
            case "A":
                // Example: 23 entries on tab "B" with addCount 2 gives 25 > 24, so the bag is
                // full; with addCount 1 it is not. Tab "C" and any other tab are never full.
                if (bagItemCount + addCount > maxBagItemCount)
                {
                    return true;
                }
                break;
            case "C":
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns a new filtered list, or null before any list exists; an unknown enum value filters
    /// on an empty tab.
    /// </summary>
    public List<Item> GetItemList(E_ItemInvenType eItemInvenType)
    {
        if (itemList == null)
        {
            return null;
        }

        string invenTag = string.Empty;

        switch(eItemInvenType)
        {
            case E_ItemInvenType.INNER_BAG:
                invenTag = innerBagTag;
                break;
            case E_ItemInvenType.OUTER_BAG:
                invenTag = outBagTag;
                break;
            case E_ItemInvenType.NOTE:
                invenTag = noteTag;
                break;
            default:
                break;
        }
        return itemList.Where(t => t.itemRow._bagtab.Equals(invenTag)).ToList();
    }


    /// <summary>
    /// 아이템 삭제
    /// </summary>
    public bool RemoveItem(string itemId, int removeCount)
    {
        // Follows the removal rules in AddItem: the id must exist, a count of 0 fails, and units
        // beyond what is held are skipped while the result is still true.
        return AddItem(itemId, -removeCount);
    }

    /// <summary>
    /// 아이템 추가
    /// </summary>
    public bool AddItem(string itemId, int addCount)
    {
        // Only ids listed in the database's rowNames are accepted.
        if (string.IsNullOrEmpty(itemId) || ! DBRoader.Instance.GetItemDB().rowNames.Contains(itemId))
        {
            Utility.LogError("Not Found Item Id :" + itemId);
            return false;
        }

        if (addCount == 0)
        {
            Utility.LogError("Add Count 0 , Not Add Item :" + itemId);
            return false;
        }
        
        if (addCount > 0)
        {
            // All units or none, so a false result adds nothing.
            if (IsFullItem(itemId, addCount))
            {
                Utility.LogWarning("Full Item Inven");
                return false;
            }

            for (int i = 0; i < addCount; i++)
            {
                Item newItem = new Item();
                newItem.id = itemId;
                newItem.itemRow = DBRoader.Instance.GetItemDB().GetRow(itemId);
                newItem.count = 1;
                if (IsFullItem(newItem, 1))
                {
                    Utility.LogWarning("Full Item Inven");
                    return false;
                }

                if (newItem.itemRow._type.Contains("Note_"))
                {
                    lastGetNoteId = newItem.id;
                }
                else
                {
                    lastGetInBagItemId = newItem.id;
                }
                itemList.Add(newItem);
            }
        }
        else
        {
            // Each unit takes one from the first entry with this id and deletes the entry when its
            // count reaches 0. Example: entries with counts 2 and 1, removing 2: the first entry
            // goes from 2 to 1, then from 1 to 0, and is removed. Once no entry is left, the
            // remaining units are skipped.
            for (int i = 0; i < -addCount; i++)
            {
                Item findItem = itemList.FirstOrDefault(t => t.id.Equals(itemId));
                if (findItem != null)
                {
                    if (findItem.count >= 1)
                    {
                        findItem.count--;
                    }

                    if(!findItem.itemRow._type.Contains("Note_"))
                    {
                        if (findItem.id.Equals(lastGetInBagItemId))
                        {
                            lastGetInBagItemId = string.Empty;
                        }
                    }

                    if (findItem.count <= 0)
                    {
                        itemList.Remove(findItem);
                    }
                }
            }
        }
        // Logs the requested count, which is negative for removals.
        Utility.Log(string.Format("GetNewItem : {0} count :{1}",itemId, addCount));
        return true;
    }

    /// <summary>
    /// Takes a fresh snapshot of the held count for every database row.
    /// </summary>
    public void ResetItemViewInfo()
    {
        for (int i = 0; i < viewItemCount.Length; i++)
        {
            viewItemCount[i] = GetItemCountForRowNum(i);
        }
    }

    /// <summary>
    /// 아이템 증가분 현재 내가 소지하동 있는 아이템 셋팅
    /// </summary>
    public void SetItemForViewList()
    {
        // Treats viewItemCount as the wanted count per row and adds or removes the difference.
        // Example: wanted 3 and held 1 adds 2; wanted 0 and held 2 removes 2. The snapshot taken
        // at the end drops any change AddItem refused, such as one that would overfill a bag, so
        // viewItemCount then shows what is actually held.
        Utility.Log("updateItem");
        string itemId = string.Empty;
        int itemCount = 0;
        int needItemCount = 0;
        for (int i = 0; i < viewItemCount.Length; i++)
        {
            itemId = DBRoader.Instance.GetItemDB().rowNames[i];
            itemCount = GetItemCount(itemId);
            needItemCount = viewItemCount[i] - itemCount;
            if (needItemCount != 0)
            {
                AddItem(itemId, needItemCount);
            }
        }
        ResetItemViewInfo();
    }

    /// <summary>
    /// Does a substring test of the row's _type against the enum member's name, so any type string
    /// that contains that name matches.
    /// </summary>
    public bool IsItemType(string itemID, Item.E_ItemType eItemType)
    {
        if (string.IsNullOrEmpty(itemID))
        {
            Utility.LogError("Item Id Empty");
            return false;
        }
        if (DBRoader.Instance == null)
        {
            Utility.LogError("Not Found DB");
            return false;
        }

        string itemString = DBRoader.Instance.GetItemDB().GetRow(itemID)._type;
        if (itemString.Contains(eItemType.ToString()))
        {
            return true;
        }
        return false;
    }

    public string GetItemName(string itemId)
    {
        return GetItemText(itemId, Item.E_ItemTextType.TITLE);
    }

    public string GetItemDes1(string itemId)
    {
        return GetItemText(itemId, Item.E_ItemTextType.DES_1);
    }

    public string GetItemDes2(string itemId)
    {
        return GetItemText(itemId, Item.E_ItemTextType.DES_2);
    }

    /// <summary>
    /// Picks the text key column for the requested kind, using the name column for TITLE or any
    /// other value, then resolves it with DBRoader.GetText. A UnityException is logged and gives an
    /// empty string; other exceptions are not caught.
    /// </summary>
    private string GetItemText(string itemId, Item.E_ItemTextType eItemTextType)
    {
        string text = string.Empty;
        if (string.IsNullOrEmpty(itemId))
        {
            return string.Empty;
        }
        try
        {
            string textKey = string.Empty;
            switch (eItemTextType)
            {
                case Item.E_ItemTextType.DES_1:
                    textKey = DBRoader.Instance.GetItemDB().GetRow(itemId)._descriptiontext1;
                    break;
                case Item.E_ItemTextType.DES_2:
                    textKey = DBRoader.Instance.GetItemDB().GetRow(itemId)._descriptiontext2;
                    break;
                case Item.E_ItemTextType.TITLE:
                default:
                    textKey = DBRoader.Instance.GetItemDB().GetRow(itemId)._itemnameid;
                    break;
            }

            text = DBRoader.Instance.GetText(textKey);
        }
        catch (UnityException ue)
        {
            Utility.LogError(ue.ToString());
        }
        return text;
    }

}
