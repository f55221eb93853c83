/*
 * Drives the gameplay UI: the menu, second-chance and end panels, level progress markers, score,
 * best score and gold. GameOver offers a second chance when it has not been used yet and a
 * rewarded ad is available. A five-second timer runs during the offer, and if it runs out the game
 * goes to skipClicked as if the player had skipped. Both buttons on the end panel reset the score
 * and request an ad; retry also starts a new game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public partial class UIController : MonoBehaviour
{
    public GameObject menuPanel;
    public GameObject secondChancePanel;
    public GameObject endPanel;
    public TextMeshProUGUI levelText;
    public Image p1;
    public Image p2;
    public Image p3;
    public static UIController instance;
    public TextMeshPro p1TowerCount;
    public TextMeshPro p2TowerCount;
    public TextMeshPro p3TowerCount;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI goldText;
    public GameObject p2BossText;
    public Image secondChanceTimerImage;
    public Text endPanelScoreText;
    public Text endPanelBestScoreText;
    public Text stageCompletedText;
    /// <summary>
    /// Set back to true by StartGame and to false by secondChanceUsed, so a second chance can be
    /// used only once per run.
    /// </summary>
    [HideInInspector] public bool canUseSecondChanceButton = true;
    public int BEST_SCORE
    {
        get { return PlayerPrefs.GetInt("BEST_SCORE", 0); }
        set { PlayerPrefs.SetInt("BEST_SCORE", value); }
    }
    /// <summary>
    /// Reads GameController.instance here, so GameController's instance must already be set before
    /// this Awake runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        goldText.text = GameController.instance.GoldCount.ToString();
    }
    public void GoToMainMenu()
    {

        menuPanel.SetActive(true);
        secondChancePanel.SetActive(false);
        endPanel.SetActive(false);
    }
    public void StartGame()
    {
        canUseSecondChanceButton = true;
        menuPanel.SetActive(false);
        secondChancePanel.SetActive(false);
        endPanel.SetActive(false);
        GameController.instance.StartGame();
    }
    public void GameOver()
    {
        menuPanel.SetActive(false);
        if (canUseSecondChanceButton && AdvManager.instance.isIncentivizedAvailable())
        {
            secondChancePanel.SetActive(true);
            // Stops any running timer before starting a new one, so only one countdown drives the
            // fill image.
            StopCoroutine("startTimer");
            StartCoroutine("startTimer");
        }
        else
        {
            Debug.Log("LOG: skipClicked call from gameover");
            skipClicked();
        }
    }
    public void StopTimer()
    {
        StopCoroutine("startTimer");
    }
    /// <summary>
    /// Counts down from 5 seconds and shows the time left as a fill. After 2.5 seconds, fillAmount
    /// is 0.5.
    /// </summary>
    IEnumerator startTimer()
    {
        float remainingTime = 5;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            remainingTime -= Time.deltaTime;
            secondChanceTimerImage.fillAmount = remainingTime / 5;
            if (remainingTime <= 0)
            {
                Debug.Log("LOG: skipClicked call from startTimer");
                skipClicked();
                break;
            }
        }
    }
    public void showStagePassed()
    {
        Debug.Log("showStagePassed");
        stageCompletedText.text = "STAGE COMPLETED !";
        // Four yoyo loops of 0.3 seconds take 1.2 seconds and end back at the start scale. Only
        // then does it clear the text and tell GameController the point was reached.
        stageCompletedText.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), .3f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
        {
            stageCompletedText.text = string.Empty;
            GameController.instance.PlayerReachedPoint();
        });
    }
    public void secondChanceUsed()
    {
        canUseSecondChanceButton = false;
        StopCoroutine("startTimer");
        secondChancePanel.SetActive(false);
        GameController.instance.secondChanceUsed();
        Debug.Log("LOG: OK2>ShowIncentivizedAdForSecondChance");
    }
    public void skipClicked()
    {
        Debug.Log("LOG: skipClicked");
        StopCoroutine("startTimer");
        secondChancePanel.SetActive(false);
        endPanel.SetActive(true);
        // Resets the level and the player behind the end panel, so the next run starts from a
        // clean state.
        GameController.instance.SetupCurrentLevel();
        PlayerController.instance.StartGame();
        endPanelScoreText.text = scoreText.text;
        endPanelBestScoreText.text = "BEST:" + BEST_SCORE;
    }
    public void SetLevelPoints(int count)
    {
        // Two points means a boss level: the third marker is hidden and the boss label is shown on
        // the second marker.
        if (count == 2)
        {
            p3.gameObject.SetActive(false);
            p2BossText.SetActive(true);
        }
        else if (count == 3)
        {
            p3.gameObject.SetActive(true);
            p2BossText.SetActive(false);
        }
    }
    /// <summary>
    /// Markers up to the reached station turn black and the rest stay grey; counts other than 1 to
    /// 3 change nothing.
    /// </summary>
    public void SetLevelStation(int count)
    {
        if (count == 1)
        {
            p1.color = Color.black;
            p2.color = Color.grey;
            p3.color = Color.grey;
        }
        else if (count == 2)
        {
            p1.color = Color.black;
            p2.color = Color.black;
            p3.color = Color.grey;
        }
        else if (count == 3)
        {
            p1.color = Color.black;
            p2.color = Color.black;
            p3.color = Color.black;
        }
    }
    public void SetLevelText(int count)
    {
        levelText.text = "Level " + count;
    }
    public void SetRemainingCountText(int count, int station)
    {
        p1TowerCount.text = count.ToString();
    }
    public void ChangeScoreText(int score)
    {
        scoreText.text = score.ToString();
        // The best score is saved as soon as it is beaten, not only when the run ends.
        if (score > BEST_SCORE)
        {
            BEST_SCORE = score;
        }
    }
    public void UpdateGoldCount()
    {
        goldText.text = GameController.instance.GoldCount.ToString();
        // Keeps the skin shop's buyable states and hint finger in step with the new gold amount.
        SkinManager.instance.checkButtons();
    }
    public void reTryButtonClicked()
    {
        menuPanel.SetActive(true);
        secondChancePanel.SetActive(false);
        endPanel.SetActive(false);
        // StartGame hides the menu panel that was just shown.
        StartGame();
        AdvManager.instance.showAd();
        GameController.instance.resetScore();
    }
    public void homeButtonClicked()
    {
        menuPanel.SetActive(true);
        secondChancePanel.SetActive(false);
        endPanel.SetActive(false);
        AdvManager.instance.showAd();
        GameController.instance.resetScore();
    }
}

public enum GameState
{
    Menu,
    InGame
}
