/*
 * Fills the row objects under content from GameController's blackLists and skins, then slides the
 * rows in one at a time. OnStartFromMainPanel is the browsing entry: back and lock are shown,
 * claim is hidden, and rows are filled by SetBlackList with the Tween coroutine.
 * OnStartCompleteBlackList hides back and lock and fills by SetBlackListOnEnd, whose coroutine
 * turns claimObj on only after the rows have slid in. Both fill paths park each row's child 0 at x
 * 1000 first, so the later slide starts off to the right. PressedClaimBtn hands over to the
 * RewardBlackList on the completion panel.
 */
using UnityEngine;
using System.Collections;

public class BlackListUI : MonoBehaviour
{
    /// <summary>
    /// lockObj and backBtn tell browse mode from completion mode; claimObj is switched on only by
    /// TweenOnEndBlakcList.
    /// </summary>
    public GameObject backBtn, claimObj, lockObj;
    public UILabel indexBlackList;
    public Transform content;
    public GameObject blackListChildrenPrefab;

    public void OnStartFromMainPanel()
    {
        backBtn.SetActive(true);
        lockObj.SetActive(true);
        claimObj.SetActive(false);
        SetIndexListBlackList();
        SetBlackList();
    }

    public void OnStartCompleteBlackList()
    {
        backBtn.SetActive(false);
        lockObj.SetActive(false);
        SetIndexListBlackList();
        SetBlackListOnEnd();
    }

    public void SetIndexListBlackList()
    {
        // The label reads the localized list prefix, a space, then the number, so index 3 shows
        // the prefix followed by " 3".
        indexBlackList.text = LanguageManager.instance.listNO + " " + GameController.instance.indexBlackList;
    }

    public void PressedBackBtn()
    { 
        UIManager.instance.blackListPanel.SetActive(false);
        UIManager.instance.mainPanel.SetActive(true);
    }

    public void PressedClaimBtn()
    {
        UIManager.instance.blackListPanel.SetActive(false);
        UIManager.instance.completeBlackListPanel.SetActive(true);
        // The completion panel is made active before its RewardBlackList is called, with false as
        // the argument.
        UIManager.instance.completeBlackListPanel.GetComponent<RewardBlackList>().OnCompleteBlackListPanel(false);
    }

    public void SetBlackList()
    {
        // Row i shows blackLists[i], which is used as an index into GameController.skins, so
        // content needs a child for every entry.
        for (int i = 0; i < GameController.instance.blackLists.Count; i++)
        {
            // Child 0 is the row's moving part; parking it at x 1000 matches the from value of
            // both tweens and keeps the row out of view until its slide.
            content.GetChild(i).transform.GetChild(0).localPosition = new Vector3(1000f, 0f, 0f);
            // A row keeps one icon: any previous icon is destroyed and a fresh copy of the skin's
            // icon prefab is added under iconParent, so reopening the panel does not stack icons.
            if (content.GetChild(i).GetComponent<BlackListChildren>().iconParent.childCount > 0)
            {
                Destroy(content.GetChild(i).GetComponent<BlackListChildren>().iconParent.GetChild(0).gameObject);
            }
            NGUITools.AddChild(content.GetChild(i).GetComponent<BlackListChildren>().iconParent.gameObject, GameController.instance.skins[GameController.instance.blackLists[i]].icon);
            // A row counts as defeated when i is at most level − startLv − 1. With startLv 10 and
            // level 12 that value is 1, so rows 0 and 1 show defeat and row 2 onward shows
            // unDefeat.
            if ((GameController.instance.level - GameController.instance.startLv - 1) < i)
            {
                content.GetChild(i).GetComponent<BlackListChildren>().defeat.SetActive(false);
                content.GetChild(i).GetComponent<BlackListChildren>().unDefeat.SetActive(true);
            }
            else
            {
                content.GetChild(i).GetComponent<BlackListChildren>().defeat.SetActive(true);
                content.GetChild(i).GetComponent<BlackListChildren>().unDefeat.SetActive(false);
            }
            content.GetChild(i).GetComponent<BlackListChildren>().nameBlackList.text = GameController.instance.skins[GameController.instance.blackLists[i]].nameBoss;
            content.GetChild(i).gameObject.SetActive(true);
        }
        // Unused rows are hidden counting down from index 4. With 3 entries, i runs 0 and 1 and
        // hides rows 4 and 3, so this treats rows 0 to 4 as the full list.
        if (GameController.instance.blackLists.Count < 5)
        {
            for (int i = 0; i < (5 - GameController.instance.blackLists.Count); i++)
            {
                content.GetChild((4 - i)).gameObject.SetActive(false);
            }
        }
        // Re-lays the grid after rows were shown or hidden.
        content.GetComponent<UIGrid>().Reposition();
        StartCoroutine(Tween());
    }

    /// <summary>
    /// Same fill as SetBlackList apart from the coroutine it starts, so a change to row filling has
    /// to be made in both.
    /// </summary>
    public void SetBlackListOnEnd()
    {
        for (int i = 0; i < GameController.instance.blackLists.Count; i++)
        {
            content.GetChild(i).transform.GetChild(0).localPosition = new Vector3(1000f, 0f, 0f);
            if (content.GetChild(i).GetComponent<BlackListChildren>().iconParent.childCount > 0)
            {
                Destroy(content.GetChild(i).GetComponent<BlackListChildren>().iconParent.GetChild(0).gameObject);
            }
            NGUITools.AddChild(content.GetChild(i).GetComponent<BlackListChildren>().iconParent.gameObject, GameController.instance.skins[GameController.instance.blackLists[i]].icon);
            if ((GameController.instance.level - GameController.instance.startLv - 1) < i)
            {
                content.GetChild(i).GetComponent<BlackListChildren>().defeat.SetActive(false);
                content.GetChild(i).GetComponent<BlackListChildren>().unDefeat.SetActive(true);
            }
            else
            {
                content.GetChild(i).GetComponent<BlackListChildren>().defeat.SetActive(true);
                content.GetChild(i).GetComponent<BlackListChildren>().unDefeat.SetActive(false);
            }
            content.GetChild(i).GetComponent<BlackListChildren>().nameBlackList.text = GameController.instance.skins[GameController.instance.blackLists[i]].nameBoss;
            content.GetChild(i).gameObject.SetActive(true);
        }
        if (GameController.instance.blackLists.Count < 5)
        {
            for (int i = 0; i < (5 - GameController.instance.blackLists.Count); i++)
            {
                content.GetChild((4 - i)).gameObject.SetActive(false);
            }
        }
        content.GetComponent<UIGrid>().Reposition();
        StartCoroutine(TweenOnEndBlakcList());

    }

    /// <summary>
    /// Waits 0.15 s before each row, then plays a 0.1 s slide of child 0 from x 1000 to 0. With
    /// five children the last slide starts at 0.75 s. It walks every child of content, hidden rows
    /// included.
    /// </summary>
    public IEnumerator Tween()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            yield return new WaitForSeconds(0.15f);
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().from = new Vector3(1000f, 0, 0);
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().to = Vector3.zero;
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().duration = 0.1f;
            // Rewinding to the from value makes PlayForward replay the slide on every opening, not
            // only the first.
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().PlayForward();
        }

    }

    /// <summary>
    /// Waits 0.1 s once, then 0.15 s after each row. With five children the last slide starts at
    /// 0.7 s and ends at 0.8 s, and claimObj appears at 0.85 s, so the claim button never shows
    /// over a moving row.
    /// </summary>
    public IEnumerator TweenOnEndBlakcList()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().from = new Vector3(1000f, 0, 0);
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().to = Vector3.zero;
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().duration = 0.1f;
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
            content.GetChild(i).GetChild(0).GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.15f);
        }
        claimObj.SetActive(true);
    }
}
