/*
 * Plays the game's audio through Unity AudioSources, checked against GameController's sound and
 * music flags. Update runs a background-music cycle: roughly 80 seconds playing a clip chosen by
 * game state, then roughly 10 seconds of silence, with curTime and isRunBG as the shared phase
 * state. The other methods either enable or disable a given source, or play a clip on a
 * character's source or on otherSource.
 */
using UnityEngine;

public class SoundAndAudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance keeps running but is not
    /// reachable through this field.
    /// </summary>
    public static SoundAndAudioManager instance;
    [HideInInspector]
    public AudioSource audioSourceBG;
    public float curTime = 0;
    public bool isRunBG = true;
    public AudioClip bg, bg1, bg2, headshot, trungnguoi, trungGo, dead, arrowExplosion, fire, getNewWeapon,
        coinAdd, spin, ice, attackShield, useShield, heal,
        clickButton, openBox, scroll, blackListComplete, endGameWin, endGameLose, upgrade,
        keoCung, fireGrowBig, fireGrowSmall, rainArrow, xuyenGiap;
    public AudioSource otherSource;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        audioSourceBG = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // While sound is not 1 the cycle is frozen, and curTime and isRunBG keep their values
        // until it is turned back on.
        if (GameController.instance.sound == 1)
        {
            if (isRunBG)
            {
                // curTime is reset to exactly 0 at each phase change, so this check is true only
                // on a phase's first frame, and the clip is picked and started once per phase.
                if (curTime == 0)
                {
                    if (GameController.instance.stateGame == StateGame.RunningGame)
                    {
                        // The integer overload excludes the upper bound, so this yields 0 or 1.
                        switch (UnityEngine.Random.Range(0, 2))
                        {
                            case 0: audioSourceBG.clip = bg1; break;
                            case 1: audioSourceBG.clip = bg2; break;
                        }
                    }
                    else
                    {
                        audioSourceBG.clip = bg;
                    }
                    audioSourceBG.Play();
                }
                curTime += Time.deltaTime;
                if (curTime > 80)
                {
                    curTime = 0;
                    isRunBG = false;
                }
            }
            else
            {
                // Stops the music once at the start of the silent phase.
                if (curTime == 0)
                {
                    audioSourceBG.Stop();
                }
                curTime += Time.deltaTime;
                if (curTime > 10)
                {
                    curTime = 0;
                    isRunBG = true;
                }
            }
        }
    }

    public void TurnOnSound(AudioSource audio)
    {
        audio.enabled = true;
        audio.Play();
        // Resetting the phase makes the next Update pick and start a new background clip.
        curTime = 0;
        isRunBG = true;
    }

    public void TurnOffSound(AudioSource audio)
    {
        audio.enabled = false;
    }

    public void SetSound(AudioSource audio)
    {
        if (GameController.instance.sound == 1)
        {
            TurnOnSound(audio);
        }
        else
        {
            TurnOffSound(audio);
        }
    }

    public void SetAudio(AudioSource audio)
    {
        if (GameController.instance.music == 1)
        {
            TurnOnAudio(audio);
        }
        else
        {
            TurnOffAudio(audio);
        }
    }

    public void TurnOnAudio(AudioSource audio)
    {
        audio.enabled = true;
    }

    public void TurnOffAudio(AudioSource audio)
    {
        audio.enabled = false;
    }

    public void SetAudioHuman(AudioSource human, AudioClip audio)
    {
        // Plays only when the music flag is on; the sound flag is not checked here.
        if (GameController.instance.music == 1)
        {
            human.clip = audio;
            human.Play();
        }
    }

    public void SetAudioOther(AudioClip audio)
    {
        if (GameController.instance.music != 0)
        {
            otherSource.clip = audio;
            otherSource.Play();
        }
    }

    public void SetAudioOther(AudioClip audio, AudioSource audioSource)
    {
        if (GameController.instance.music != 0)
        {
            audioSource.clip = audio;
            audioSource.Play();
        }
    }
}
