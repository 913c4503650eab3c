/*
 * Exposes the scene's GameConfig, including its Admob settings, through a static accessor that
 * only works once this component's Awake has run.
 */
using UnityEngine;

public class ConfigController : MonoBehaviour
{
    public GameConfig config;

    public static ConfigController instance;

    public static GameConfig Config 
    {
        get
        {
            return instance.config;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
[System.Serializable]
public class GameConfig
{
    public Admob admob;
}
