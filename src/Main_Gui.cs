using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Serializable, so a Unity component field of this type shows these references as a nested group
/// in the Inspector. It holds only references and has no behaviour of its own.
/// </summary>
[System.Serializable] public class Main_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;
    public RectTransform thisRect;
    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup; 
    [Header ("Buttons")]
    public Button play_Btn;
    public Button playMultiPlayer;
    public Button settings_Btn;
    public Button shop_Btn;
    public Button upgradeStats_Btn;
    public Button tutorial_Btn;
    public Button inAppGui_Btn;
    public Button leaderboard_Btn;

    [Header ("Texts")]
    public TextMeshProUGUI titleText;
    public InputField playerNameInput;
}

[System.Serializable] public class Settings_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel; 
    [Header ("Canvas Groups")]
    public CanvasGroup thisCanvasGroup; 
    [Header ("Buttons")]
    public Button nextRegion_Btn;
    public Button previousRegion_Btn;
    public Button nextDifficulty_Btn;
    public Button previousDifficulty_Btn;
    public Button back_Btn;
    [Header ("Toggles")]
    public Toggle music_Toggle;
    public Toggle sound_Toggle;
    [Header ("Images")]
    public Image regionImage;
    public Image difficultyImage;
    [Header("Values")]
    public Sprite beginner;
    public Sprite intermediate;
    public Sprite ranked;
    public Sprite musicIsOn;
    public Sprite musicIsOff;
    public Sprite soundIsOn;
    public Sprite soundIsOff;
    public Sprite eu;
    public Sprite usa;
}

[System.Serializable] public class AIDifficulty_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel; 
    [Header ("Canvas Groups")]
    public CanvasGroup thisCanvasGroup; 
    [Header ("Toggles")]
    public Toggle notShowAgain_Toggle;
    [Header ("Buttons")]
    public Button nextDifficulty_Btn;
    public Button previousDifficulty_Btn;
    public Button ok_Btn;
    [Header ("Images")]
    public Image difficultyImage;
}

[System.Serializable] public class InApp_Gui                                // The class which contains all neccessary/used value
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The GameObject of this GUI

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;

    [Header ("Buttons")]
    public Button unlockAll_Btn;                                            // 10 buttons which are responsible of calling functions if the according buttons are clicked
    public Button unlockClassic;
    public Button unlockLegendary;
    public Button unlockHats;
    public Button packGemsLow;
    public Button packGemsMid;
    public Button packGemsHigh;
    public Button noAds_Btn;
    public Button skip_Btn;
    public Button maxStats_Btn;
}

/// <summary>
/// Besides its references, this class builds the upgrade and buff button containers and the slide
/// positions of the level-up panel. Each Initialize method must run before its matching property is
/// read.
/// </summary>
[System.Serializable] public class Game_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The GameObject of this GUI
    public GameObject connectScreen;
    public RectTransform levelUpPanelRect;

    /// <summary>
    /// These are set only by InitializeValues and are Vector3.zero until it has run.
    /// </summary>
    public Vector3 StartPosition { get; set; }                              // The positions which will be set in initialization
    public Vector3 TopOutPosition { get; set; }                             // The positions which will be set in initialization

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;
    public CanvasGroup upgradeCanvasGroup;

    [Header ("Buttons")]
    public GameObject[] UpgradeButtonsGO;                                   // All the Buttons transforms for the Upgrade Buttons
    public GameObject[] BuffButtonsGO;                                      // All the Buttons transforms for the Buff Buttons
    public Button levelUpPanel_Btn;                                         // The button to Open/Close the Upgrade Panel
    public Button closeConnect_Btn;

    [Header ("Sliders Buttons")]
    public Button maxHealthButton;                                          // The Button for Upgrading the Max Health
    public Button healthRegenButton;                                        // The Button for Upgrading the Health Regen
    public Button movementSpeedButton;                                      // The Button for Upgrading the Movementspeed
    public Button bodyDamageButton;                                         // The Button for Upgrading the BodyDamage
    public Button bulletDamageButton;                                       // The Button for Upgrading the BulletDamage
    public Button reloadButton;                                             // The Button for Upgrading the Reloadtime
    public Button bulletSpeedButton;                                        // The Button for Upgrading the BulletSpeed
    public Button penetrationButton;                                        // The Button for Upgrading the Penetration

    [Header ("Upgrade Sliders")]
    public Slider maxHealthBar;                                             // The Slider Image for the Max Health Upgrade 
    public Slider healthRegenBar;                                           // The Slider Image for the Health Regen Upgrade
    public Slider movementSpeedBar;                                         // The Slider Image for the Movementspeed Upgrade
    public Slider bodyDamageBar;                                            // The Slider Image for the Bodydamage Upgrade
    public Slider bulletDamageBar;                                          // The Slider Image for the Bullet Damage Upgrade
    public Slider reloadBar;                                                // The Slider Image for the Reload Upgrade
    public Slider bulletSpeedBar;                                           // The Slider Image for the Bullet Speed Upgrade
    public Slider penetrationBar;                                           // The Slider Image for the Penetration Upgrade

    [Header ("Other Sliders")]
    public Slider healthSlider;                                             // The Slider Image which displays the players current health
    public Slider expSlider;                                                // The Slider Image which displays the players current experience

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    [Header ("Texts")]
    public TextMeshProUGUI upgradesLeftText;                                // The text which displays how many upgrades are left left
    public TextMeshProUGUI playerNameText;
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI levelText;

    [Header ("Values")]
    public Joystick joystick;

    public int rateLevel;                                                   // The needed level in which the game will ask for the rating

    // A class which is a container for all the values of the upgrade buttons
    public class UpgradeButton
    {

        public Button btn;                                                  // The Button Transform
        public RectTransform btnRect;                                       // The RectTransform of the Button
        public Image btnImg;                                                // The Image of the Button
        public TextMeshProUGUI btnText;                                     // The Text of the Button
        public BaseUpgrade baseUpgrade;
    }

    // A class which is a container for all the values of the buff buttons
    public class BuffButton
    {

        public Button btn;                                                  // The Button Transform
        public RectTransform btnRect;                                       // The RectTransform of the Button
        public Image btnImg;                                                // The Image of the Button
        public TextMeshProUGUI btnText;                                     // The Text of the Button
        public BuffInfo baseBuff;
    }

    // Initializes the start and top out positions
    public void InitializeValues()
    {
        // Gets the screen size...
        Vector2 parentSize = levelUpPanelRect.root.GetComponent<RectTransform> ().rect.size;
        // parentSize is taken from the root RectTransform, so the positions line up with the
        // screen edge only when the panel's local space is centred on the root and has the same
        // height.
        Vector2 panelSize = levelUpPanelRect.rect.size;

        // Margin in local units. The start position sits this far below the top edge, and the
        // top-out position clears that edge by the panel height plus this margin.
        float margin = 5f;

        // ... and places both positions accordingly
        StartPosition = new Vector3 (levelUpPanelRect.localPosition.x, parentSize.y / 2f - margin, levelUpPanelRect.localPosition.z);
        // Example: a root height of 1920 and a panel height of 300 give StartPosition.y = 955 and
        // TopOutPosition.y = 1265, a travel of 310 (panel height plus twice the margin). Both
        // positions copy the panel's current x and z, so the panel must already be placed
        // horizontally when this runs.
        TopOutPosition = new Vector3 (StartPosition.x, parentSize.y / 2f + panelSize.y + margin, StartPosition.z);

    }

    /// <summary>
    /// Null until InitializeUpgradeButtons runs. After that it holds one entry per UpgradeButtonsGO
    /// element, in the same order. An empty source array gives an empty array, not null.
    /// </summary>
    public UpgradeButton[] UpgradeButtons { get; set; }

    // Initializes all the values of the container for the upgrade buttons
    public void InitializeUpgradeButtons()
    {
        // Initializes the original amount of needed space in the array
        UpgradeButtons = new UpgradeButton[UpgradeButtonsGO.Length];

        // Each GameObject must carry a Button, a RectTransform and an Image, and its first child
        // must carry a TextMeshProUGUI. GetChild(0) throws when there is no child, while a missing
        // component only leaves that field null.
        for (int i = 0; i < UpgradeButtonsGO.Length; i++)
        {
            UpgradeButton upgradeButton = new UpgradeButton ();

            upgradeButton.btn = UpgradeButtonsGO [i].GetComponent<Button> ();
            upgradeButton.btnRect = UpgradeButtonsGO [i].GetComponent<RectTransform> ();
            upgradeButton.btnImg = UpgradeButtonsGO [i].GetComponent<Image> ();
            upgradeButton.btnText = UpgradeButtonsGO [i].transform.GetChild (0).GetComponent<TextMeshProUGUI> ();
            // Every slot starts without an upgrade attached until something assigns one.
            upgradeButton.baseUpgrade = null;

            UpgradeButtons.SetValue (upgradeButton, i);
        }
    }

    /// <summary>
    /// Null until InitializeBuffsButtons runs. After that it holds one entry per BuffButtonsGO
    /// element, in the same order.
    /// </summary>
    public BuffButton[] BuffsButtons { get; set; }

    // Initializes all the values of the container for the buff buttons
    public void InitializeBuffsButtons()
    {
        // Initializes the original amount of needed space in the array
        BuffsButtons = new BuffButton[BuffButtonsGO.Length];

        // Each buff GameObject needs the same component layout as the upgrade buttons, including a
        // TextMeshProUGUI on its first child.
        for (int i = 0; i < BuffButtonsGO.Length; i++)
        {
            BuffButton buffButton = new BuffButton ();

            buffButton.btn = BuffButtonsGO [i].GetComponent<Button> ();
            buffButton.btnRect = BuffButtonsGO [i].GetComponent<RectTransform> ();
            buffButton.btnImg = BuffButtonsGO [i].GetComponent<Image> ();
            buffButton.btnText = BuffButtonsGO [i].transform.GetChild (0).GetComponent<TextMeshProUGUI> ();
            // Every buff slot starts without a buff attached.
            buffButton.baseBuff = null;

            BuffsButtons.SetValue (buffButton, i);
        }
    }
}

[System.Serializable] public class ShopSelect_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The GameObject of this GUI

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;

    [Header ("Buttons")]
    public Button back_Btn;
    public Button unlockAll_Btn;
    public Button restorePurchases_Btn;
    public Button shopClassic_Btn;
    public Button shopLegendary_Btn;
    public Button shopHats_Btn;
    public Button percentClassic_Btn;
    public Button percentLegendary_Btn;
    public Button percentHats_Btn;

    [Header ("Texts")]
    public TextMeshProUGUI classicPercent_Txt;
    public TextMeshProUGUI legendaryPercent_Txt;
    public TextMeshProUGUI hatsPercent_Txt;
}

[System.Serializable] public class Shop_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The GameObject of this GUI

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;

    [Header ("Shop Default Items")]
    public GameObject[] defaultItems;                                       // Shop items, which are full visible, without upgrades, mask, etc

    [Header ("Shop Mask Items")]
    public ScrollRect maskScroll;                                           // The component which holds all needed informations on scrolling
    public RectTransform scrollViewClassic;                                 // All Unlock button GameObjects/RectTransforms

    public RectTransform scrollViewLegendary;                               // All Unlock button GameObjects/RectTransforms
    public RectTransform scrollViewHats;                                    // All Unlock button GameObjects/Rect
    public RectTransform btn1_Row1;                                         // All Unlock button GameObjects/RectTransforms
    public RectTransform btn2_Row1;

    public RectTransform btn3_Row1;                                         // All Unlock button GameObjects/RectTransforms
    public RectTransform btn1_Row2;                                         // All Unlock button GameObjects/RectTransforms

    [Header ("Buttons")]
    public Button back_Btn;                                                 // 4 buttons which are responsible of calling functions if the according buttons are clicked
    public Button unlockClassic;
    public Button unlockLegendary;
    public Button unlockHats;

    [Header ("Texts")]
    public TextMeshProUGUI title_Txt;                                       // The title of the panel, shows witch shop
    public TextMeshProUGUI consumables_Txt;       

    /// <summary>
    /// This and the positions below stay zero until InitializeButtonsValues runs.
    /// </summary>
    public Vector2 btn_Size { get; set; }                                    // All the Unlock Items share the same size which is saved from which is saved on initialization
    public float btnDiffY { get; set; }                                      // The difference on the Y-Axis between the top and bottom buttons
    public float btn1PosX { get; set; }                                     // All the unlock items have their base local position  from which is saved from which is saved on initialization
    public float btn2PosX { get; set; }                                     // All the unlock items have their base local position  from which is saved from which is saved on initialization

    public float btn3PosX { get; set; }                                     // All the unlock items have their base local position  from which is saved from which is saved on initialization
    public float btnY { get; set; }                                         // All the unlock items have their base local position  from which is saved from which is saved on initialization

    [Header ("Values")]
    public Color failBuyStart;                                              // The start Color when sth. couldnt be bought (probably because of missing money)
    public Color failBuyTarget;                                             // The end Color when sth. couldnt be bought (probably because of missing money)

    // Initializes some values which needs to be saved from the start on
    public void InitializeButtonsValues()
    {

        // These values are read from the buttons' current sizes and local positions, so this must
        // run while the buttons still sit in their layout positions, before anything moves or
        // resizes them.
        btn_Size = btn1_Row1.rect.size;

        // Abs makes the row gap independent of which row is higher. For example, row 1 at y -100
        // and row 2 at y -350 give 250.
        btnDiffY = Mathf.Abs (btn1_Row2.localPosition.y - btn1_Row1.localPosition.y);
        btn1PosX = btn1_Row1.localPosition.x;
        btn2PosX = btn2_Row1.localPosition.x;
        btn3PosX = btn3_Row1.localPosition.x;

        btnY = btn1_Row1.localPosition.y;
    }

    // Closes all GameObjects which are only serve for better vision in the Inspector of the mask
    public void CloseDefault_Items ()
    {
        // A null entry in defaultItems throws here and stops the remaining items from being
        // hidden.
        foreach (GameObject item in defaultItems)
        {
            item.SetActive (false);
        }
    }
}

[System.Serializable] public class ShopUnlock_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The main GameObject of this GUI
    public GameObject unlockCamera;                                         // The Gameobject which gets enabled to display the unlocked camera
    public GameObject shopPlayer;                                           // The shop player which belongs to the unlock item

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;

    [Header ("Buttons")]
    public Button ok_Btn;                                                   // The button which is responsible for moving the camera back and close the item
}

/// <summary>
/// Each UpgradesValues row needs InitValues called before its button, texts or check image are
/// used.
/// </summary>
[System.Serializable] public class UpgradeStats_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // GameObject of this GUI

    [Header ("Canvas Groups")]
    public CanvasGroup thisCanvasGroup;

    public CanvasGroup[] StarsCanvasGroup;                                  // CanvasGroups of every star on the bottom row for better readability

    [Header ("Upgrades Values")]
    public UpgradesValues HealthValues;
    public UpgradesValues HealValues;
    public UpgradesValues SpeedValues;
    public UpgradesValues BodyDamageValues;
    public UpgradesValues DamageValues;
    public UpgradesValues AttackSpeedValues;
    public UpgradesValues BulletSpeedValues;
    public UpgradesValues BulletPenetrationValues;

    [Header ("Buttons")]
    public Button maxStats_Btn;
    public Button back_Btn;

    [Header ("Texts")]
    public TextMeshProUGUI consumables_Txt;

    [Header ("Values")]
    public BaseUpgrade simpleCannon;                                        // Reference to the SimpleCannon

    // Class which contains all the information on the rows of the values
    [System.Serializable]
    public class UpgradesValues 
    {
        public GameObject Panel;                                            // GameObject of the panel(Transform of first child)
        /// <summary>
        /// These hidden fields are not set in the Inspector. They are filled at runtime by
        /// InitValues and stay null until it runs.
        /// </summary>
        [HideInInspector] public Button upgrade_Btn;
        [HideInInspector] public TextMeshProUGUI info_Txt;
        [HideInInspector] public TextMeshProUGUI price_Txt;
        [HideInInspector] public Image check_Img;

        // Gets all neccessary children and their components of the panel
        public void InitValues ()
        {
            // GetComponentsInChildren puts Panel's own Transform at index 0 and lists the rest
            // depth-first, including inactive ones because of the true argument. The fixed indices
            // below therefore depend on the exact child order under Panel, and reordering, adding
            // or removing a child shifts every one of them.
            Transform[] children = Panel.GetComponentsInChildren<Transform> (true);

            // Panel and its descendants must hold at least seven Transforms in total, or the index
            // 6 lookup throws IndexOutOfRangeException. A Transform without the requested
            // component does not throw; it only leaves that field null.
            upgrade_Btn = children [3].GetComponent<Button> ();

            info_Txt = children [2].GetComponent<TextMeshProUGUI> ();
            price_Txt = children [4].GetComponent<TextMeshProUGUI> ();
            check_Img = children [6].GetComponent<Image> ();
        }
    }
}

[System.Serializable] public class PopUpVideo_Gui
{
    [Header ("Panels")]
    public GameObject parent;                                               // GameObject which is to enable/disable & parent of the background panel
    public GameObject panel;                                                // The actual panel GameObject (child of the background panel)

    [Header ("Buttons")]
    public Button yes_Button;                                               // The video showing button
    public Button no_Button;                                                // The aborting button

    [Header ("Texts")]
    public TextMeshProUGUI title_Text;                                      // The title
    public TextMeshProUGUI info_Text;                                       // The actual text

    [Header ("Image")]
    public Image parent_Image;                                              // The background panel
}

/// <summary>
/// Holds the game-over references and turns the run's score into the gem reward shown on this
/// panel.
/// </summary>
[System.Serializable] public class GameOver_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // The GameObject of this GUI
    public RectTransform thisRect;                                          // The RectTransform of this GUI

    public GameObject HighScore;                                            // GameObject which will be enabled once a new highscore was achieved

    [Header ("Canvas Groups")]                                              // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;

    [Header ("Buttons")]
    public Button restart_Btn;
    public Button menu_Btn;
    public Button rate_Btn;
    public Button share_Btn;
    public Button consumables_Btn;
    public Button revive_Btn;

    [Header ("Images")]
    public Image difficultyImage;

    [Header ("Texts")]
    public TextMeshProUGUI score_Txt;                                       // The text which shows the score of the run
    public TextMeshProUGUI bestScore_Txt;                                   // The text which shows the current (new) best score
    public TextMeshProUGUI consumablesNumber_Txt;                           // The text which shows the number of gemstones display

    [Header ("Values")]
    public Sprite beginner;
    public Sprite intermediate;
    public Sprite ranked;
    /// <summary>
    /// The Range attribute only limits the Inspector slider to 0..1. A value assigned from code is
    /// not clamped.
    /// </summary>
    [Range (0f, 1f)]
    public float alphaAdButtons;                                            // The alpha value of the ad Buttons which gets set once loading failed

    /// <summary>
    /// Written by SetRewardNumber, which always leaves it within 10..40. It stays at its serialized
    /// value until that method runs.
    /// </summary>
    public int finalReward;                                                 // Value to determine how many gems should be rewarded

    // Sets the number of reward gemstones
    public void SetRewardNumber (float score)
    {
        // Values
        float gemsPerPoint = 0.001f;
        int minGems = 10;
        int maxGems = 40;


        // The cast truncates toward zero, giving one gem per full 1000 points: 25,999 gives 25.
        // Scores under 10,000, negative ones included, are raised to the 10 gem floor below, and
        // anything from 41,000 up is capped at 40.
        finalReward = (int)(score * gemsPerPoint);                          // Determines how many gems should be rewarded

        // After this clamp, finalReward always lies within 10..40 inclusive, whatever score is
        // passed in.
        if (finalReward < minGems)                                          // Defining the value edges
            finalReward = minGems;
        else if (finalReward > maxGems)
            finalReward = maxGems;

        consumablesNumber_Txt.text = "+" + finalReward;                     // Displays the text
    }
}

[System.Serializable] public class Tutorial_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                            // GameObject of this GUI
    public GameObject controlPanel;                                         // GameObjects of the respective Panels
    public GameObject upgradesPanel;
    public GameObject buffsPanel;

    public GameObject UpgradeButtonParentGO;                                // The GameObject and upgrade buttons of the first panel
    public GameObject[] UpgradeButtonsGOs;

    [Header ("Canvas Groups")]
    public CanvasGroup thisCanvasGroup;

    public CanvasGroup controlToggleCanvasGroup;                            // The CanvasGroups of the respective toggles and their content for better readability
    public CanvasGroup upgradesToggleCanvasGroup;
    public CanvasGroup buffsToggleCanvasGroup;

    [Header ("Toggles")]
    public Toggle controls_Toggle;                                          // All toggles for the headers
    public Toggle upgrades_Toggle;
    public Toggle buffs_Toggle;

    [Header ("Buttons")]
    public Button previousUpgrade_Btn;
    public Button skip_Btn;

    /// <summary>
    /// Null until InitializeUpgradeButtons runs, like UpgradeButtons below.
    /// </summary>
    public UpgradeButton UpgradeButtonParent { get; set; }

    public UpgradeButton[] UpgradeButtons { get; set; }

    public class UpgradeButton
    {
        public Button btn;                                                  // The Button
        public RectTransform btnRect;                                       // The RectTransform of the Button
        public Image btnImg;                                                // The Image of the Button
        public TextMeshProUGUI btnText;                                     // The Text of the Button
    }

    // Initializes all the values of the container for the upgrade buttons
    public void InitializeUpgradeButtons()
    {
        UpgradeButtonParent = new UpgradeButton ();

        // Initializes the original amount of needed space in the array
        UpgradeButtons = new UpgradeButton[UpgradeButtonsGOs.Length];

        // The parent button is built separately from the array. Its GameObject needs a Button, a
        // RectTransform and an Image, and its first child needs a TextMeshProUGUI.
        UpgradeButton button = new UpgradeButton ();
        button.btn = UpgradeButtonParentGO.GetComponent<Button> ();
        button.btnRect = UpgradeButtonParentGO.GetComponent<RectTransform> ();
        button.btnImg = UpgradeButtonParentGO.GetComponent<Image> ();
        button.btnText = UpgradeButtonParentGO.transform.GetChild (0).GetComponent<TextMeshProUGUI> ();
        UpgradeButtonParent = button;

        // UpgradeButtons keeps the order of UpgradeButtonsGOs, and an empty source array yields an
        // empty array.
        for (int i = 0; i < UpgradeButtonsGOs.Length; i++)
        {
            UpgradeButton upgradeButton = new UpgradeButton ();

            upgradeButton.btn = UpgradeButtonsGOs [i].GetComponent<Button> ();
            upgradeButton.btnRect = UpgradeButtonsGOs [i].GetComponent<RectTransform> ();
            upgradeButton.btnImg = UpgradeButtonsGOs [i].GetComponent<Image> ();
            upgradeButton.btnText = UpgradeButtonsGOs [i].transform.GetChild (0).GetComponent<TextMeshProUGUI> ();

            UpgradeButtons.SetValue (upgradeButton, i);
        }
    }
}

[System.Serializable] public class Animation_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                // The GameObject of this GUI     

    [Header ("Canvas Groups")]                                  // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;
}

[System.Serializable] public class Loading_Gui
{
    [Header ("Panels")]
    public GameObject thisPanel;                                // The GameObject of this GUI
    public RectTransform titleRect;                             // The RectTransform of the Title (AngryBirds Style)  

    [Header ("Canvas Groups")]                                  // Here belongs all the CanvasGroups used to enable/disable the images, text... for cleaner code
    public CanvasGroup thisCanvasGroup;


    [Header ("Values")]
    public float Loading_Delay;
}

/// <summary>
/// Static tables indexed by upgrade level. All eight stat tables and the price table hold five
/// entries, 0 to 4, so one level index reads matching values from each table. Index 0 adds nothing.
/// </summary>
public class UpgradeStats
{
    // Values for upgrade stats
    public static float[] HealthValues = { 0f, 10f, 20f, 35f, 60f };
    public static float[] HealValues = { 0f, 0.3f, 0.7f, 1.2f, 2f };
    public static float[] SpeedValues = { 0f, 0.3f, 0.7f, 1.2f, 2f };
    public static float[] BodyDamageValues = { 0f, 2f, 6f, 10f, 15f };
    public static float[] DamageValues = { 0f, 1f, 2.5f, 4f, 6f };
    public static float[] AttackSpeedValues = { 0f, 0.1f, 0.2f, 0.3f, 0.4f };
    public static float[] BulletSpeedValues = { 0f, 0.5f, 1.2f, 2f, 3f };

    public static float[] BulletPenetrationValues = { 0f, 0.1f, 0.3f, 0.5f, 0.75f };

    /// <summary>
    /// Price for each level, read with the same index as the stat tables. Level 0 costs nothing.
    /// Example: index 3 pairs a price of 400 with 35 health or 4 damage.
    /// </summary>
    public static int[] prices = { 0, 100, 225, 400, 600 };

    // Getter for stats

    public static float ReturnHealthValue (int index)
    {
        // There is no bounds check: an index outside 0..4 throws IndexOutOfRangeException. The
        // same holds for every getter below.
        return HealthValues [index];
    }

    public static float ReturnHealValue(int index)
    {
        return HealValues[index];
    }

    public static float ReturnSpeedValue(int index)
    {
        return SpeedValues[index];
    }

    public static float ReturnBodyDamageValue(int index)
    {
        return BodyDamageValues[index];
    }

    public static float ReturnDamageValue(int index)
    {
        return DamageValues[index];
    }

    public static float ReturnAttackSpeedValue(int index)
    {
        return AttackSpeedValues[index];
    }

    public static float ReturnBulletSpeedValue(int index)
    {
        return BulletSpeedValues[index];
    }

    public static float ReturnBulletPenetrationValue(int index)
    {
        return BulletPenetrationValues[index];
    }
}
