using System;
using UnityEngine;

/// <summary>
/// Singleton for the hourly reward: when its hour started, and the loading state of the reward
/// screens.
/// </summary>
public class DailyRewardManager : MonoBehaviour
{
    public static DailyRewardManager Instance;
    public GameObject loadingObject;
    public bool is_waiting_for_hourly;

    void Awake()
    {
        Instance = this;
    }

    public void setLoadingState(bool state)
    {
        loadingObject.SetActive(state);
    }

    /// <summary>
    /// The next hourly reward comes one hour after the saved start.
    /// </summary>
    public void startTheCounting()
    {
        PlayerPrefs.SetString("HOURLY_START_TIME", DateTime.Now.ToString());
    }
}
