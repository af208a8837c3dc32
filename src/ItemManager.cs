/*
 * Keeps the items collected in this run, duplicates included, and gives the whole list to the
 * current player after each addition. It also maps each item type to an icon and a display name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 今回のゲームで手に入れたアイテムの管理
/// </summary>
public class ItemManager : MonoBehaviour {

    // アイコン（ItemTypeの並び順、NONEを除く）
    public List<Sprite> icons = new List<Sprite>();

    protected MainController _main;

    // 持っているアイテム（同じ種類も重ねて持つ）
    protected List<ItemType> _hasItemList = new List<ItemType>();

    public List<ItemType> HasItemList {
        get { return _hasItemList; }
    }

    public void Init() {
        _main = MainController.Instance;
    }

    /// <summary>
    /// アイテムを追加し、現在のプレイヤーのマズルに反映する
    /// </summary>
    public void AddItemList( ItemType type ) {
        _hasItemList.Add( type );
        // Needs a current player; the full list, not just the new item, is passed each time.
        _main.CurPlayer.Elect( _hasItemList );
    }

    public void ClearItemList() {
        _hasItemList.Clear();
    }

    public Sprite GetItemIcon( ItemType type ) {
        // Indexes icons by enum value, so the icons must follow the ItemType order starting from
        // LINE.
        return icons[ (int)type ];
    }

    public string GetItemName( ItemType type ) {
        if( type == ItemType.ABB ) {
            return "ANTI BULLET";
        }
        return type.ToString();
    }
}
