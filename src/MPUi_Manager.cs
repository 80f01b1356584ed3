/*
 * Runs the user interface for one multiplayer session. Start picks the saved player body, wires
 * the game-over buttons, spawns the player and fades the in-game panel in. GameOverBegin fades
 * that panel out and then saves the score. It fills the game-over panel, may queue an interstitial
 * and may offer a rewarded video. Restart, Revive and a finished rewarded video lead back into
 * play by respawning the player and cross-fading the two panels, while Menu disconnects and loads
 * the main scene. whichGuiIsOpen decides what Escape does, and Last_AdButton records which reward
 * the next finished video grants.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Holds the game-over panel's scene references and the gem reward. SetRewardNumber must run before
/// finalReward is read by the reward and popup code.
/// </summary>
[System.Serializable]
public class MPGameOver_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;
    public RectTransform thisRect;
    public GameObject HighScore;

    [Header ("Canvas Groups")]
    public CanvasGroup thisCanvasGroup;

    [Header ("Buttons")]
    public Button restart_Btn;
    public Button menu_Btn;
    public Button rate_Btn;
    public Button share_Btn;
    public Button consumables_Btn;
    public Button revive_Btn;

    [Header ("Texts")]
    public TextMeshProUGUI score_Txt;
    public TextMeshProUGUI bestScore_Txt;
    public TextMeshProUGUI consumablesNumber_Txt;

    [Header("Values")]
    [Range(0, 1)]
    public float alphaAdButtons;
    public int finalReward;

    /// <summary>
    /// The reward is the score divided by 1000, truncated, then clamped to 10..40. A score of
    /// 25,000 gives 25, 3,000 gives 3 and is raised to 10, and 90,000 gives 90 and is cut to 40.
    /// </summary>
    public void SetRewardNumber(float score)
    {
        float mult = 0.001f;
        int min = 10;
        int max = 40;

        finalReward = (int)(score*mult);

        if (finalReward < min)
        {
            finalReward = min;
        }
        else if (finalReward > max)
        {
            finalReward = max;
        }

        consumablesNumber_Txt.text = "+" + finalReward;
    }
}

public class MPUi_Manager : MonoBehaviour {
    [Header ("References")]
    public GameValues_Manager gameValues_Manager;
    public GameUi_Manager gameUi_Manager;
    public GameController gameController;
    public PlayerPrefs_Players playerPrefs_Players;
    public PackagesManager packagesManager;
    public Audio_Manager audio_Manager;
    public SmoothCameraFollow smoothCameraFollow;

    [Header ("Telbelix References")]
    public ShareManager shareManager;
    public MessageHandler messageHandler;

    [Header ("Main Guis")]
    public MPGameOver_Gui mpGameOver_Gui;
    public Animation_Gui animation_Gui;
    public Loading_Gui loading_Gui;
    public PopUpVideo_Gui mpPopUpVideo_Gui;

    //Ads
    private Chartboost_Manager chartboost_Manager;
    private UnityAds_Manager unityAds_Manager;
    private Admob_Manager admob_Manager;

    /// <summary>
    /// Counts game overs toward an interstitial. Starting at 2 with a threshold of 2 makes the very
    /// first game over show one.
    /// </summary>
    private int roundsCounter = 2;
    private int roundsAds = 2;
    /// <summary>
    /// Cycles 0..4 on each game over that has a rewarded offer; the popup appears only when it is
    /// 0.
    /// </summary>
    private int popUpVideoCnt = 0;

    private float lastTimeInterstitial = 0;
    private float timeBetweenInterstitial = 300f;

    /// <summary>
    /// One-second wait reused by ShowInterstitial_CR so it is not allocated on every run. Locals
    /// named delay elsewhere are separate floats that hide this field.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(1f);

    /// <summary>
    /// Ad managers are optional; a field stays null when no object with its tag exists, and the
    /// rewarded and interstitial methods below then skip that network.
    /// </summary>
    void Awake()
    {
        // Escape leads to the menu until a game over starts.
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

        DOTween.SetTweensCapacity(4000, 4000);//Raise tween capacity to optimize performance

        if(GameObject.FindWithTag("ChartBoost_Manager") != null)
        {
            chartboost_Manager = GameObject.FindWithTag("ChartBoost_Manager").GetComponent<Chartboost_Manager>();
        }

        if(GameObject.FindWithTag("UnityAds_Manager") != null)
        {
            unityAds_Manager = GameObject.FindWithTag("UnityAds_Manager").GetComponent<UnityAds_Manager>();
        }

        if(GameObject.FindWithTag("Admob_Manager") != null)
        {
            admob_Manager = GameObject.FindWithTag("Admob_Manager").GetComponent<Admob_Manager>();
        }
    }

    void Start()
    {
        // The chosen body must be active before Play spawns the player, and the button listeners
        // are added once here before any game over can show them.
        SetSelectedBody();

        CanvasInitialize();

        // Score and consumables start at zero; SaveGameOver later stores these running values.
        gameUi_Manager.Consumables = 0;
        gameUi_Manager.Score = 0;

        gameUi_Manager.ResetUpgradePanel();
        gameUi_Manager.ResetEnergyBars();
        gameUi_Manager.ResetLevelUpPanel();

        Play();
    }

    void OnEnable()
    {
        // Both events are reached through their types and are removed again in OnDisable, so a
        // video finished after this manager is disabled no longer calls it.
        Chartboost_Manager.rewardedEvent += RewardedCompleted;
        UnityAds_Manager.rewardedEvent += RewardedCompleted;
    }

    void OnDisable()
    {
        Chartboost_Manager.rewardedEvent -= RewardedCompleted;
        UnityAds_Manager.rewardedEvent -= RewardedCompleted;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))//Android Back Physical Button - Exit
        {
            Android_BackButton();
        }
    }

    /// <summary>
    /// Each call adds another handler to each button, so this must run only once.
    /// </summary>
    private void CanvasInitialize()
    {
        mpGameOver_Gui.restart_Btn.onClick.AddListener(() =>
        {
            // Clears the game-over flag that GameOverBegin set before the player respawns.
            messageHandler.isGameOverUI = false;
            gameUi_Manager.ResetUpgradePanel();
            gameUi_Manager.ResetEnergyBars();
            gameUi_Manager.ResetLevelUpPanel();
            Restart();
            audio_Manager.MenuClick();
        }
        );

        mpGameOver_Gui.menu_Btn.onClick.AddListener(() =>
        {
            Menu();
            audio_Manager.MenuClick();
        }
        );

        mpGameOver_Gui.rate_Btn.onClick.AddListener(() =>
            {
                CustomEventsManager.Send_RateGameOverButton(true);
                gameUi_Manager.Rate();
                audio_Manager.MenuClick();
            }
        );

        mpGameOver_Gui.share_Btn.onClick.AddListener(() =>
            {
                CustomEventsManager.Send_ShareGameOverButton(true);
                shareManager.Share(gameUi_Manager.Score);
                audio_Manager.MenuClick();
            }
        );

        mpGameOver_Gui.revive_Btn.onClick.AddListener(() =>
            {
                // Last_AdButton is set before AdLogic so RewardedCompleted knows which reward to
                // grant, whether it is called at once when ads are off or later by a network
                // event.
                Last_AdButton = LastPressed_AdButton.Revive;
                AdLogic();
                audio_Manager.MenuClick();
            }
        );

        mpGameOver_Gui.consumables_Btn.onClick.AddListener(() =>
            {
                Last_AdButton = LastPressed_AdButton.EarnConsumable;
                AdLogic();
                audio_Manager.MenuClick();
            }
        );
    }

    private void Play()
    {
        // The difficulty chosen in the UI is saved and applied before the player spawns.
        PlayerPrefs_Saves.SaveDifficulty(gameController.ReturnDifficultyUI());
        gameController.SetDifficulty(gameController.ReturnDifficultyUI());
        SetPlayerName();
        SpawnPlayer();
        messageHandler.Begin();
    }

    void SetPlayerName()
    {
        // Used when the saved name is empty or holds only trailing whitespace, which TrimEnd
        // reduces to empty.
        string pName = "War.io";

        if(PlayerPrefs_Saves.LoadPlayer_Name().TrimEnd() != string.Empty)
        {
            pName = PlayerPrefs_Saves.LoadPlayer_Name();
            PlayerPrefs_Saves.SavePlayer_Name(pName);
            PlayerPrefs.Save();
        }

        gameUi_Manager.game_Gui.playerNameText.text = pName;
        // The same name goes to the HUD label and to the player's movement component.
        gameController.playerReferencesManager.playerMovement.displayName = pName;
    }

    private void SpawnPlayer()
    {
        bool success = false;

        while(!success)//If client cant find transform the it try again
        {
            success = gameValues_Manager.SetPlayer(gameController.player.gameObject);
        }

        // The camera is pointed at the player and the player activated only after SetPlayer
        // succeeds. Movement values are initialised before the panel fades in.
        smoothCameraFollow.SetPlayer(gameController.player);
        gameController.player.gameObject.SetActive(true);

        gameController.playerReferencesManager.playerMovement.InitializeValues();

        StartGame();
    }

    private void StartGame()
    {
        // StopCoroutine by name only matches coroutines started by name, so both calls use the
        // string form, which keeps a single fade running.
        StopCoroutine("StartGame_CR");
        StartCoroutine("StartGame_CR");
    }

    private IEnumerator StartGame_CR()
    {
        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0;

        float t = 0f;
        float lerpDuration = 0.4f;

        // t rises by frame time over 0.4 s, so at 60 fps about 24 frames take alpha from 0 to 1.
        // Lerp clamps t, so the final overshooting step still lands on exactly 1.
        while(t < 1)
        {
            t += Time.deltaTime/lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }
    }

    public void SaveGameOver()
    {
        PlayerPrefs_Saves.SaveConsumables(gameUi_Manager.Consumables);

        bool isHighScore = false;
        // Returns whether this score beat the stored best, which decides whether the high-score
        // badge shows. PlayerPrefs.Save then writes both values to disk.
        isHighScore = PlayerPrefs_Saves.SaveBestScoreMP(gameUi_Manager.Score);

        if (isHighScore)
        {
            mpGameOver_Gui.HighScore.SetActive(true);
        }
        else
        {
            mpGameOver_Gui.HighScore.SetActive(false);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs after SaveGameOver, so the best score shown already includes this round.
    /// IsRewardedVideo_Available decides which rewarded buttons are active before PopUpVideo reads
    /// them, and SetRewardNumber fixes finalReward before the popup text uses it.
    /// </summary>
    public void SetGameOver()
    {
        Interstitial_AdLogic();
        IsRewardedVideo_Available();

        mpGameOver_Gui.score_Txt.text = "Score  " + PrettyScore.BeautifyScore(gameUi_Manager.Score);
        mpGameOver_Gui.bestScore_Txt.text = "Best  " + PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreMP());
        mpGameOver_Gui.SetRewardNumber(gameUi_Manager.Score);
    }

    public void GameOverBegin()
    {
        // Escape does nothing from here until Restart or Revive sets CanQuit again.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

        messageHandler.isGameOverUI = true;

        float duration = 0.6f;
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = false;

        // The in-game panel fades out over 0.6 s, and only after that does GameOverEnd save and
        // show the game-over panel.
        gameUi_Manager.game_Gui.thisCanvasGroup.DOFade(0f, duration).SetEase(Ease.InCirc).OnComplete(
            () =>
            {
                GameOverEnd();
            }
        );
    }

    private void GameOverEnd()
    {
        SaveGameOver();
        SetGameOver();

        gameUi_Manager.game_Gui.thisPanel.SetActive(false);

        // The game-over panel waits 1 s, then fades in while shrinking from 1.2 to normal scale
        // over 1.2 s. PopUpVideo uses the same 1 s delay.
        float duration = 1.2f;
        float delay = 1f;

        mpGameOver_Gui.thisPanel.SetActive(true);
        mpGameOver_Gui.thisCanvasGroup.interactable = true;
        mpGameOver_Gui.thisCanvasGroup.alpha = 0;
        mpGameOver_Gui.thisCanvasGroup.DOFade(1f, duration).SetDelay(delay).SetEase(Ease.OutCirc);
        mpGameOver_Gui.thisRect.transform.localScale = Vector3.one * 1.2f;
        mpGameOver_Gui.thisRect.DOScale(Vector3.one, duration).SetDelay(delay).SetEase(Ease.OutCirc);

        PopUpVideo();
    }

    /// <summary>
    /// Consumables are cleared but the score is not touched here.
    /// </summary>
    private void Restart()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

        gameUi_Manager.Consumables = 0;

        // Locks the game-over buttons so they cannot be pressed again while RestartGame_CR fades
        // the panel out.
        mpGameOver_Gui.thisCanvasGroup.interactable = false;

        SpawnPlayerRestart();
    }

    private void SpawnPlayerRestart()
    {
        bool success = false;

        while(!success)//If client cant find transform the it try again
        {
            success = gameValues_Manager.SetPlayer(gameController.player.gameObject);
        }

        smoothCameraFollow.SetPlayer(gameController.player);
        gameController.player.gameObject.SetActive(true);

        // Full re-initialisation; the revive path calls playerMovement.Revive instead.
        gameController.playerReferencesManager.playerMovement.InitializeValues();

        RestartGame();
    }

    private void RestartGame()
    {
        StopCoroutine("RestartGame_CR");
        StartCoroutine("RestartGame_CR");
    }

    /// <summary>
    /// Cross-fades in two 0.4 s steps: the game-over panel fades out, then the game panel fades in.
    /// The ad buttons are re-enabled only after both fades finish.
    /// </summary>
    private IEnumerator RestartGame_CR()
    {
        float t = 0f;
        float lerpDuration = 0.4f;

        while(t < 1)
        {
            t += Time.deltaTime/lerpDuration;
            mpGameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1f, 0f, t);
            yield return null;
        }

        // Alpha and interactivity are restored while the panel is hidden, undoing the fade and the
        // lock set by Restart, so the next game over starts from a usable panel.
        mpGameOver_Gui.thisPanel.SetActive(false);
        mpGameOver_Gui.thisCanvasGroup.interactable = true;
        mpGameOver_Gui.thisCanvasGroup.alpha = 1;

        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0;
        t = 0f;
        lerpDuration = 0.4f;

        while(t < 1)
        {
            t += Time.deltaTime/lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }

        ResetAdButtons();
    }

    /// <summary>
    /// The best score is saved before the score is zeroed, since SaveBestScoreMP compares against
    /// the stored best. Then the session disconnects and the main scene loads.
    /// </summary>
    public void Menu()
    {
        PlayerPrefs_Saves.SaveBestScoreMP(gameUi_Manager.Score);
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        gameUi_Manager.Score = 0;
        gameUi_Manager.Consumables = 0;

        NetworkUtils.Disconnect();

        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Works like Restart, but it also clears the game-over flag, and it neither calls
    /// ResetAdButtons nor runs InitializeValues. A used revive button therefore stays dimmed until
    /// a later Restart.
    /// </summary>
    public void Revive()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);

        messageHandler.isGameOverUI = false;

        gameUi_Manager.Consumables = 0;

        mpGameOver_Gui.thisCanvasGroup.interactable = false;

        SpawnPlayerRevive();
    }

    private void SpawnPlayerRevive()
    {
        bool success = false;

        while(!success)//If client cant find transform the it try again
        {
            success = gameValues_Manager.SetPlayer(gameController.player.gameObject);
        }

        smoothCameraFollow.SetPlayer(gameController.player);
        gameController.player.gameObject.SetActive(true);

        // Revives the player in place of the full InitializeValues used on start and restart.
        gameController.playerReferencesManager.playerMovement.Revive();

        StopCoroutine("Revive_CR");
        StartCoroutine("Revive_CR");
    }

    private IEnumerator Revive_CR()
    {
        float t = 0f;
        float lerpDuration = 0.4f;

        while(t < 1)
        {
            t += Time.deltaTime/lerpDuration;
            mpGameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1f, 0f, t);
            yield return null;
        }

        // The same restore-while-hidden step as in RestartGame_CR, without the ad-button reset
        // that follows there.
        mpGameOver_Gui.thisPanel.SetActive(false);
        mpGameOver_Gui.thisCanvasGroup.interactable = true;
        mpGameOver_Gui.thisCanvasGroup.alpha = 1;

        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0;
        t = 0f;
        lerpDuration = 0.4f;

        while(t < 1)
        {
            t += Time.deltaTime/lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }
    }

    private void Loading()
    {
        StopCoroutine("Loading_CR");
        StartCoroutine("Loading_CR");
    }

    private IEnumerator Loading_CR()
    {
        //To Get Assets In Memory
        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        mpGameOver_Gui.thisPanel.SetActive(true);
        animation_Gui.thisPanel.SetActive(true);
        loading_Gui.thisPanel.SetActive(true);

        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0;
        mpGameOver_Gui.thisCanvasGroup.alpha = 0;
        animation_Gui.thisCanvasGroup.alpha = 0;
        loading_Gui.thisCanvasGroup.alpha = 0;

        // All four panels stay active at zero alpha for the loading delay. They are then set to
        // full alpha and deactivated, leaving each one hidden but ready to show at alpha 1.
        yield return new WaitForSeconds(loading_Gui.Loading_Delay);

        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 1;
        mpGameOver_Gui.thisCanvasGroup.alpha = 1;
        animation_Gui.thisCanvasGroup.alpha = 1;
        loading_Gui.thisCanvasGroup.alpha = 1;

        gameUi_Manager.game_Gui.thisPanel.SetActive(false);
        mpGameOver_Gui.thisPanel.SetActive(false);
        animation_Gui.thisPanel.SetActive(false);
        loading_Gui.thisPanel.SetActive(false);
    }

    #region Android Back Button Logic
    WhichGuiIsOpen whichGuiIsOpen { get; set; }

    //Setting Which Gui Is Now On, And Changes What Back Button Does
    private void SetWhichGuiIsOpen(WhichGuiIsOpen guiIsOpen)
    {
        whichGuiIsOpen = guiIsOpen;
    }

    /// <summary>
    /// Between, which GameOverBegin sets for the whole game-over screen, ignores Escape. CanQuit,
    /// set at start, restart and revive, sends the player to Menu. Any other value does nothing.
    /// </summary>
    private void Android_BackButton()
    {
        switch (whichGuiIsOpen)
        {
            case WhichGuiIsOpen.Between:
            {
                break;
            }

            case WhichGuiIsOpen.CanQuit:
            {
                Menu();
                break;
            }
        }
    }
    #endregion

    #region UnityAds Rewarded
    /// <summary>
    /// Set by each ad button and popup button just before AdLogic; RewardedCompleted reads it to
    /// pick the reward.
    /// </summary>
    public LastPressed_AdButton Last_AdButton { get; set; }

    void SetState_RewardedButtons(bool state)
    {
        if(state == true)
        {
            mpGameOver_Gui.revive_Btn.gameObject.SetActive(true);
            mpGameOver_Gui.consumables_Btn.gameObject.SetActive(true);
        }
        else
        {
            mpGameOver_Gui.revive_Btn.gameObject.SetActive(false);
            mpGameOver_Gui.consumables_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes the dimming that RewardedCompleted applies, so both rewarded buttons are usable at
    /// the next game over.
    /// </summary>
    public void ResetAdButtons()
    {
        mpGameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = true;
        mpGameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = 1;

        mpGameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = true;
        mpGameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// When ads are turned off, the reward is granted at once without a video. Otherwise Chartboost
    /// is tried first, then Unity Ads. If neither has a video ready, nothing happens and no reward
    /// is given. With a video, the reward arrives later through the rewardedEvent subscriptions
    /// made in OnEnable.
    /// </summary>
    private void AdLogic()
    {
        if(PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            RewardedCompleted();
            return;
        }

        if(chartboost_Manager != null && chartboost_Manager.HasRewardedVideo())
        {
            chartboost_Manager.ShowRewardedVideo();
        }
        else if(unityAds_Manager != null && unityAds_Manager.HasRewardedVideo())
        {
            unityAds_Manager.ShowRewardAds();
        }
    }

    /// <summary>
    /// With ads off, both buttons stay visible, since pressing them rewards directly. Otherwise
    /// both show when at least one network has a video ready and both hide when none does.
    /// </summary>
    public void IsRewardedVideo_Available()
    {
        if(PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            SetState_RewardedButtons(true);
            return;
        }

        bool chartBoostHasRV = chartboost_Manager != null && chartboost_Manager.HasRewardedVideo();
        bool unityAdsHasRV = unityAds_Manager != null && unityAds_Manager.HasRewardedVideo();

        if(!chartBoostHasRV && !unityAdsHasRV)
        {
            SetState_RewardedButtons(false);
        }
        else if(chartBoostHasRV || unityAdsHasRV)
        {
            SetState_RewardedButtons(true);
        }
    }

    /// <summary>
    /// Called from AdLogic or from either network's rewardedEvent. A gem reward is logged, saved
    /// through SaveConsumables and its button dimmed. A revive dims its button and calls Revive.
    /// Button visibility is then re-checked and PlayerPrefs written.
    /// </summary>
    public void RewardedCompleted()
    {
        if(Last_AdButton == LastPressed_AdButton.EarnConsumable)//Get Consumable
        {
            CustomEventsManager.Send_VideoConsumables(mpGameOver_Gui.finalReward, true);

            mpGameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = false;
            mpGameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = mpGameOver_Gui.alphaAdButtons;
            PlayerPrefs_Saves.SaveConsumables(mpGameOver_Gui.finalReward);
        }
        else if(Last_AdButton == LastPressed_AdButton.Revive)//Get Revive
        {
            CustomEventsManager.Send_VideoRevive(true);

            mpGameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = false;
            mpGameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = mpGameOver_Gui.alphaAdButtons;
            Revive();
        }

        IsRewardedVideo_Available();
        PlayerPrefs.Save();
    }

    public void PopUpVideo()
    {
        float delay = 1f;

        // An offer counts only while its button is active and still interactable, so a reward
        // already taken this game over is not offered again. Revive takes priority over gems for
        // every text and button.
        bool showReviveLayout = mpGameOver_Gui.revive_Btn.gameObject.activeSelf && mpGameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable;
        bool showConsumabeLayout = mpGameOver_Gui.consumables_Btn.gameObject.activeSelf && mpGameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable;

        if(showReviveLayout || showConsumabeLayout)
        {
            if(popUpVideoCnt == 0)//Show PopUp Rewarded Video
            {
                //Title Text
                if(showReviveLayout)
                {
                    mpPopUpVideo_Gui.title_Text.text = "Revive available!";
                }
                else if(showConsumabeLayout)
                {
                    mpPopUpVideo_Gui.title_Text.text = "Free gems!";
                }

                //Info Text
                if(showReviveLayout)
                {
                    mpPopUpVideo_Gui.info_Text.text = "Watch a small video and keep on playing!";
                }
                else if(showConsumabeLayout)
                {
                    mpPopUpVideo_Gui.info_Text.text = "Watch a small video and get <color=orange>" + mpGameOver_Gui.finalReward + "</color> free gems!";
                }

                //No Button
                if(showReviveLayout)
                {
                    // Listeners are cleared before adding because the same popup buttons are
                    // rewired on every popup; otherwise handlers would stack.
                    mpPopUpVideo_Gui.no_Button.onClick.RemoveAllListeners();
                    mpPopUpVideo_Gui.no_Button.onClick.AddListener(() =>
                        {
                            CustomEventsManager.Send_PopUpVideoRevive(false, true);
                            mpPopUpVideo_Gui.parent.gameObject.SetActive(false);
                        }
                    );
                }
                else if(showConsumabeLayout)
                {
                    mpPopUpVideo_Gui.no_Button.onClick.RemoveAllListeners();
                    mpPopUpVideo_Gui.no_Button.onClick.AddListener(() =>
                        {
                            CustomEventsManager.Send_PopUpVideoConsumables(false, true);
                            mpPopUpVideo_Gui.parent.gameObject.SetActive(false);
                        }
                    );
                }

                //Yes Button
                if(showReviveLayout)
                {
                    mpPopUpVideo_Gui.yes_Button.onClick.RemoveAllListeners();
                    mpPopUpVideo_Gui.yes_Button.onClick.AddListener(() =>
                        {
                            CustomEventsManager.Send_PopUpVideoRevive(true, true);
                            mpPopUpVideo_Gui.parent.gameObject.SetActive(false);
                            Last_AdButton = LastPressed_AdButton.Revive;
                            AdLogic();
                            audio_Manager.MenuClick();
                        }
                    );
                }
                else if(showConsumabeLayout)
                {
                    mpPopUpVideo_Gui.yes_Button.onClick.RemoveAllListeners();
                    mpPopUpVideo_Gui.yes_Button.onClick.AddListener(() =>
                        {
                            CustomEventsManager.Send_PopUpVideoConsumables(true, true);
                            mpPopUpVideo_Gui.parent.gameObject.SetActive(false);
                            Last_AdButton = LastPressed_AdButton.EarnConsumable;
                            AdLogic();
                            audio_Manager.MenuClick();
                        }
                    );
                }

                //Show Panel
                mpPopUpVideo_Gui.parent_Image.color = new Color(1, 1, 1, 0);
                mpPopUpVideo_Gui.panel.transform.localScale = new Vector3(0, 0, 1);
                mpPopUpVideo_Gui.parent.SetActive(true);

                //Fade In Alpha Of Bg
                mpPopUpVideo_Gui.parent_Image.DOFade(0.3f, 0.3f).SetDelay(delay);

                //Panel Scaling
                mpPopUpVideo_Gui.panel.transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(delay).SetEase(Ease.InOutQuad);
            }

            // The pre-increment runs the counter through 1..4 without a popup and resets it at 5.
            // The 1st, 6th and 11th game overs with an offer show the popup.
            if(++popUpVideoCnt == 5)
            {
                popUpVideoCnt = 0;
            }
        }
    }
    #endregion

    #region Interstitial
    /// <summary>
    /// Each network without a loaded interstitial is asked to load one, so one is more likely ready
    /// later. An interstitial is queued by round count or by elapsed time, and both trackers reset
    /// when it is queued.
    /// </summary>
    public void Interstitial_AdLogic()
    {
        if(PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            return;
        }

        roundsCounter++;

        if(chartboost_Manager != null && !chartboost_Manager.HasInterstitial())
        {
            chartboost_Manager.CacheIntersitial();
        }

        if(admob_Manager != null && !admob_Manager.HasInterstitial())
        {
            admob_Manager.RequestInterstitial();
        }
        
        // Counter 2 becomes 3 on the first game over and shows one; after the reset, every second
        // game over reaches 2. The 300 s rule can fire sooner, at count 1. Time.time counts from
        // app start, and lastTimeInterstitial starts at 0.
        if(roundsCounter >= roundsAds || Time.time - lastTimeInterstitial >= timeBetweenInterstitial)
        {
            StopCoroutine("ShowInterstitial_CR");
            StartCoroutine("ShowInterstitial_CR");

            roundsCounter = 0;
            lastTimeInterstitial = Time.time;
        }
    }

    /// <summary>
    /// Waits one second, then shows Chartboost's interstitial if it is loaded and the store is not
    /// Google, otherwise Admob's if loaded. With neither loaded nothing shows, although the
    /// counters were already reset.
    /// </summary>
    private IEnumerator ShowInterstitial_CR()
    {
        yield return delay;

        bool chartboostHas = chartboost_Manager != null && chartboost_Manager.HasInterstitial();
        bool admobHas = admob_Manager != null && admob_Manager.HasInterstitial();

        if(chartboostHas && (packagesManager.whichStore != App_Stores.Google))
        {
            chartboost_Manager.ShowInterstitial();
            yield break;
        }

        if(admobHas)
        {
            admob_Manager.ShowInterstitial();
            yield break;
        }
    }
    #endregion

    #region Banner
    public void ShowBanner()
    {
        // Respects the saved ads setting; HideBanner does not check it.
        if(PlayerPrefs_Saves.LoadCanShowAds())
        {
            admob_Manager.ShowBanner();
        }
    }

    public void HideBanner()
    {
        admob_Manager.HideBanner();
    }
    #endregion

    /// <summary>
    /// Looks up the saved body name among the shop players. If it is missing, the first entry is
    /// saved and used, so AllShopPlayers must not be empty. Every object under Mesh/Bodies is then
    /// turned off, only the chosen body's subtree is turned on, its rotation type is applied and
    /// the references manager sets up its transforms.
    /// </summary>
    private void SetSelectedBody()
    {
        string selected_Player_Name = PlayerPrefs_Players.LoadSelectedPlayer_Name();

        //Get The Selected Body (or default)
        string selectedName = null;
        bool hasSelectedName = false;

        for(int i = 0; i < playerPrefs_Players.AllShopPlayers.Count; i++)
        {
            if(playerPrefs_Players.AllShopPlayers[i].columnName.Equals(selected_Player_Name))
            {
                selectedName = playerPrefs_Players.AllShopPlayers[i].columnName;
                hasSelectedName = true;
                break;
            }
        }

        if(!hasSelectedName)
        {
            PlayerPrefs_Players.SaveSelectedPlayer_Name(playerPrefs_Players.AllShopPlayers[0].columnName);//Save Default
            selectedName = playerPrefs_Players.AllShopPlayers[0].columnName;

            print("No Player Found");
        }

        //Activate Body
        DeactivateChilds(gameController.player.Find("Mesh").Find("Bodies"));
        ActivateChilds(gameController.player.Find("Mesh").Find("Bodies").Find(selectedName));

        //Set Rotation
        gameController.player.GetComponent<AllReferencesManager>().SetRotationType(playerPrefs_Players.ReturnRotateType(selectedName), gameController.player.Find("Mesh").Find("Bodies").Find(selectedName));
        gameController.player.GetComponent<AllReferencesManager>().InitiazeTransforms();
    }

    /// <summary>
    /// GetComponentsInChildren with true includes inactive objects and lists parent first, so
    /// parent itself stays active.
    /// </summary>
    private void DeactivateChilds(Transform parent)
    {
        Transform[] childs = parent.GetComponentsInChildren<Transform>(true);

        //Start From 1, Cause First Is Herself
        for(int i = 1; i < childs.Length; i++)
        {
            childs[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Starts at index 0, so the parent is activated along with its whole subtree.
    /// </summary>
    private void ActivateChilds(Transform parent)
    {
        Transform[] childs = parent.GetComponentsInChildren<Transform>(true);

        for(int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.SetActive(true);
        }
    }
}
