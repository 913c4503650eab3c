/*
 * Serializable per-skin settings: bow, arrow, helmet and icon objects, animation id, boss name,
 * quality, arrow count, damage, health and prices.
 */
using UnityEngine;

[System.Serializable]
public class SkinController
{
    public GameObject bow;
    public GameObject arrow;
    public GameObject helmet;
    public GameObject icon;
    public string idAnim;
    public string nameBoss;
    public int quality;
    public int amountArrow;
    public float damage;
    public float health;
    public int gold;
    public int diamond;
    public string money;
}
