/*
 * Runs on the loading screen. It fixes frame rate and render resolution, writes default saved
 * settings on the first launch, then loads scene build index 1 asynchronously while filling a
 * sprite as a progress bar. Awake finishes before Start, so the defaults exist in PlayerPrefs
 * before the next scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance;
    public UISprite loadingImg;
    
    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Width is fixed at 720 and height keeps the device aspect. For example, a 1080x1920
        // screen gives a ratio of 1.777... and a height of 1280.
        float ratio = (float)Screen.height / Screen.width;
        Screen.SetResolution(720, Mathf.RoundToInt(720 * ratio), true);
        // GetInt returns 0 for a missing key, so this branch runs only until IsFirstPlay is saved
        // as 1.
        if(PlayerPrefs.GetInt("IsFirstPlay") == 0)
        {
            List<int> skinUnlocked = new List<int>();
            skinUnlocked.Add(0);
            PlayerPrefsX.SetIntArray("SkinUnlocked", skinUnlocked.ToArray());

            PlayerPrefs.SetInt("IsFirstPlay", 1);
            PlayerPrefs.SetInt("Day", 0);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Audio", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("BestScore", 0);
            PlayerPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("IsVipAccess", 0);
            // Language index: Russian gives 1, German gives 2, and any other system language gives
            // 0.
            if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    PlayerPrefs.SetInt("Language", 1);
                }
                else if (Application.systemLanguage == SystemLanguage.German)
                {
                    PlayerPrefs.SetInt("Language", 2);
                }
                else
                {
                    PlayerPrefs.SetInt("Language", 0);
                }
            PlayerPrefs.SetInt("TimeOfGift", 1);
        }
    }

    private void Start()
    {
        LoadLevel(1);
    }

    public void LoadLevel(int scene)
    {
        StartCoroutine(LoadAsyncGame(scene));
    }

    IEnumerator LoadAsyncGame(int scene)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
        // With activation held off, Unity stops progress at 0.9. The scene switches only once
        // activation is allowed below, after the bar is shown full.
        operation.allowSceneActivation = false;
        while(!operation.isDone)
        {
            float progress = operation.progress;
            loadingImg.fillAmount = progress;
            if(progress == 0.9f)
            {
                loadingImg.fillAmount = 1;
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
