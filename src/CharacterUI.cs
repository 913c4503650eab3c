/*
 * Data-only component: inspector-set flags, prices, identifiers and owned or unowned view objects
 * for one character entry; no behaviour.
 */
using UnityEngine;

public class CharacterUI : MonoBehaviour
{
    public bool isUse;
    public bool isSpecial;
    public bool isWatchAds;
    public string sku;
    public GameObject unOwn, own, isPlaying;
    public Transform strokeOwn, strokeUnOwn;
    public int ID;
    public string idAnim;

    public string specialStr;
    public int costByGold;
    public int costByMoney;
}
