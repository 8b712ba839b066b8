/*
 * Names the kinds of dialog that can be shown inside the shop.
 */
using UnityEngine;
using System.Security.Cryptography;

using BriveRel;

namespace App.Controller.Shop {
    /// <summary>
    /// ショップ内ダイアログのフラグ.
    /// </summary>
    public enum ShopDialogFlag {
        /// <summary>オーブ購入.</summary>
        orb,
        /// <summary>アイテム購入.</summary>
        item,
        premium,
        guild
    }
}
