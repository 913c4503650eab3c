/*
 * Drives the settings screen: it toggles the sound and music flags and steps through three
 * languages. Each choice is written to PlayerPrefs, and the icons and texts are refreshed to
 * match. OnStart syncs all three displays from the values held on GameController.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
	public GameObject musicOn, musicOff, soundOn, soundOff;
    public GameObject[] language;
    public GameObject leftBtnlanguage, rightBtnlanguage;

	public void OnStart()
	{
        SetLanguageDisplay();
        SetSoundDisplay();
        SetMusicDisplay();
    }

    public void PressedBackBtn()
	{
		UIManager.instance.settingPanel.SetActive(false);
		UIManager.instance.mainPanel.SetActive(true);
    }

    public void PressedLeftBtnLanguage()
    {
        // There is no range check here; SetLanguageDisplay hides the arrow at each end, which
        // keeps the index between 0 and 2. After saving, the language texts and the main panel's
        // level and best-score labels are rebuilt.
        GameController.instance.language--;
        PlayerPrefs.SetInt("Language", GameController.instance.language);
        SetLanguageDisplay();
        LanguageManager.instance.SetLanguageTxt();
        UIManager.instance.SetLevelTxtMainPanel();
        UIManager.instance.SetBestScoreTxtMainPanel();
    }
    public void PressedRightBtnLanguage()
    {
        // Mirror of the left arrow; the right arrow is hidden at index 2, so this does not go past
        // it.
        GameController.instance.language++;
        PlayerPrefs.SetInt("Language", GameController.instance.language);
        SetLanguageDisplay();
        LanguageManager.instance.SetLanguageTxt();
        UIManager.instance.SetLevelTxtMainPanel();
        UIManager.instance.SetBestScoreTxtMainPanel();
    }

    public void PressedSoundBtn()
	{
        // Flips between 0 and 1; any stored value other than 0 counts as on.
        GameController.instance.sound = (GameController.instance.sound == 0) ? 1 : 0;
		PlayerPrefs.SetInt("Sound", GameController.instance.sound);
		SetSoundDisplay();
	}

	public void PressedMusicBtn()
	{
        GameController.instance.music = (GameController.instance.music == 0) ? 1 : 0;
		// The music flag is saved under the key "Audio", not "Music".
		PlayerPrefs.SetInt("Audio", GameController.instance.music);
		SetMusicDisplay();
	}

    public void SetLanguageDisplay()
    {
        // Index 0 hides the left arrow and index 2 hides the right one; index 1 shows both, so
        // either end can be reached again. Any other index leaves the display unchanged.
        switch (GameController.instance.language)
        {
            case 0:
                {
                    leftBtnlanguage.SetActive(false);
                    language[0].SetActive(true);
                    language[1].SetActive(false);
                    language[2].SetActive(false);
                    break;
                }
            case 1:
                {
                    leftBtnlanguage.SetActive(true);
                    rightBtnlanguage.SetActive(true);
                    language[0].SetActive(false);
                    language[1].SetActive(true);
                    language[2].SetActive(false);
                    break;
                }
            case 2:
                {
                    rightBtnlanguage.SetActive(false);
                    language[2].SetActive(true);
                    language[1].SetActive(false);
                    language[0].SetActive(false);
                    break;
                }
        }
    }

	public void SetSoundDisplay()
	{
		// Besides swapping the icons, this turns the background audio source off or on.
		if (GameController.instance.sound == 0)
		{
            SoundAndAudioManager.instance.TurnOffSound(SoundAndAudioManager.instance.audioSourceBG);
            soundOn.SetActive(false);
			soundOff.SetActive(true);
		}
		else
		{
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);

            soundOn.SetActive(true);
			soundOff.SetActive(false);
		}
	}

	public void SetMusicDisplay()
	{
		// Only the icons change here; no audio source is touched.
		if (GameController.instance.music == 0)
		{
			musicOn.SetActive(false);
			musicOff.SetActive(true);
		}
		else
		{
			musicOn.SetActive(true);
			musicOff.SetActive(false);
		}
	}
}
