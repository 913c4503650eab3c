/*
 * Groups the state objects, gift object and label for one day entry.
 */
using UnityEngine;

[System.Serializable]
public class Day
{
	public GameObject claimed;
	public GameObject claimable;
	public GameObject unclaimable;
	public GameObject gift;
	public UILabel day;
}
