/*
 * Scales shop character cards by their horizontal world distance from x = 0 and selects the card
 * nearest the centre. Each frame, cards within 0.2 of zero grow and show their stroke in
 * proportion to closeness, and a card within 0.1 becomes ShopUIController's current character,
 * updating its info, preview and name. OnStart first sets each card's owned, unowned and playing
 * markers, then centres the list on the current skin a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperScrollView : MonoBehaviour
{
    public CharacterUI[] characterUIs;
    [SerializeField] UICenterOnChild centerOnChild;
    [SerializeField] ShopUIController shopUIController;

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < characterUIs.Length; i++)
        {
            if(Mathf.Abs(characterUIs[i].transform.position.x) >= 0.2f)
            {
                // Cards outside the 0.2 zone sit at 75% scale with the stroke for their ownership
                // state hidden; only one of the two strokes is touched per card.
                characterUIs[i].transform.localScale = Vector3.one * 0.75f;
                if(characterUIs[i].isUse)
                {
                    characterUIs[i].strokeOwn.localScale = Vector3.zero;
                } 
                else
                {
                    characterUIs[i].strokeUnOwn.localScale = Vector3.zero;
                }
            } 
            else
            {
                // Scale rises linearly from 0.75 at the zone edge to 1.0 at x = 0; e.g. x = 0.1
                // gives 0.75 + 0.5 × 0.25 = 0.875, and the stroke gets 0.5.
                characterUIs[i].transform.localScale = Vector3.one * 0.75f + Vector3.one * (0.2f - Mathf.Abs(characterUIs[i].transform.position.x)) / 0.2f * 0.25f;
                
                if(characterUIs[i].isUse)
                {
                    characterUIs[i].strokeOwn.localScale = Vector3.zero + Vector3.one * (0.2f - Mathf.Abs(characterUIs[i].transform.position.x)) / 0.2f;
                } 
                else
                {
                    characterUIs[i].strokeUnOwn.localScale = Vector3.zero + Vector3.one * (0.2f - Mathf.Abs(characterUIs[i].transform.position.x)) / 0.2f;
                }

                if(Mathf.Abs(characterUIs[i].transform.position.x) < 0.1f )
                {
                    // When nothing is selected yet this block picks the card, and the next check
                    // then fails because curChar already equals it, so the updates run once per
                    // change.
                    if(shopUIController.curChar == null)
                    {
                        
                        shopUIController.curChar = characterUIs[i];
                        shopUIController.SetInfoCharacter(characterUIs[i]);
                        shopUIController.skeletonUIController.OnStart();
                        // The displayed name comes from GameController's skin list, indexed by the
                        // card's ID.
                        shopUIController.nameSkinTxt.text = "" + GameController.instance.skins[characterUIs[i].ID].nameBoss;
                    }

                    if(shopUIController.curChar != characterUIs[i])
                    {
                        shopUIController.curChar = characterUIs[i];
                        shopUIController.SetInfoCharacter(characterUIs[i]);
                        shopUIController.skeletonUIController.OnStart();
                        shopUIController.nameSkinTxt.text = "" + GameController.instance.skins[characterUIs[i].ID].nameBoss;
                    } 
                }
            }

        }
    }

    public void OnStart()
    {
        SetStroke();
        StartCoroutine(CenterOnCurrentSkin());
    }

    IEnumerator CenterOnCurrentSkin()
    {
        // Waiting until the end of the frame lets the cards get their layout positions before
        // centring.
        yield return new WaitForEndOfFrame();
        // The current skin number is used as an index into characterUIs, so array position must
        // match skin number.
        centerOnChild.CenterOn(characterUIs[GameController.instance.currentSkin].transform);
    }

    /// <summary>
    /// Owned cards show the own marker and, for the current skin only, the playing marker; unowned
    /// cards show only unOwn.
    /// </summary>
    public void SetStroke()
    {
        for(int i = 0; i < characterUIs.Length; i++)
        {
            if(characterUIs[i].isUse)
            {
                characterUIs[i].own.SetActive(true);
                characterUIs[i].unOwn.SetActive(false);
                if(characterUIs[i].ID == GameController.instance.currentSkin)
                {
                    characterUIs[i].isPlaying.SetActive(true);
                }
                else
                {
                    characterUIs[i].isPlaying.SetActive(false);
                }
            } 
            else
            {
                characterUIs[i].own.SetActive(false);
                characterUIs[i].unOwn.SetActive(true);
                characterUIs[i].isPlaying.SetActive(false);
            }
        }
    }
}
