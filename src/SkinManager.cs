/*
 * Builds and runs the two skin shops, one for fire skins and one for drone skins, and keeps the
 * player's unlocks and choices in PlayerPrefs. Start creates eight grid items per shop from
 * prefabs and passes each one its sprite, price, unlock state and whether it is the saved choice.
 * When an item is selected or bought it calls back into this class. The class saves the change,
 * moves the highlight, spends gold and logs an analytics event. checkButtons refreshes each item's
 * buyable state and shows a hint finger when some skin can be afforded; UIController calls it
 * whenever gold changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    /// <summary>
    /// The colour of these labels marks which tab is open: the active tab is orange and the other
    /// is black.
    /// </summary>
    [Header("Top Button Texts")]
    [SerializeField] public Text dronesPanelButtonText;
    [SerializeField] public Text firesPanelButtonText;

    [Header("Panels")]
    [SerializeField] public GameObject dronesPanel;
    [SerializeField] public GameObject firesPanel;

    [Header("Fire Skins")]
    [SerializeField] public GameObject fireSkinGridItemPrefab;
    [SerializeField] public Transform fireSkinGridItemParent;
    /// <summary>
    /// Filled in Start, in the same order as the ids, so index i holds the item with id i.
    /// </summary>
    List<FireSkinGridItem> fireSkinGridItemList;
    /// <summary>
    /// Indexed by skin id 0 to 7, so this list and the price list need at least eight entries or
    /// Start throws.
    /// </summary>
    [SerializeField] public List<Sprite> fireSkinGridItemImageList;
    [SerializeField] public List<int> fireSkinBoughtValueList;

    [Header("Drones Skins")]
    [SerializeField] public GameObject dronesSkinGridItemPrefab;
    [SerializeField] public Transform dronesSkinGridItemParent;
    List<DronesSkinGridItem> dronesSkinGridItemList;
    [SerializeField] public List<Sprite> dronesSkinGridItemImageList;
    [SerializeField] public List<int> dronesSkinBoughtValueList;

    [SerializeField] public Button skinButton;
    [SerializeField] public GameObject skinFinger;

    public List<IconShop> allIconShops;

    /// <summary>
    /// The ids of unlocked skins, each wrapped in underscores. The default "_0_" means skin 0 is
    /// owned from the start.
    /// </summary>
    public string UNLOCKED_FIRE_SKINS
    {
        set { PlayerPrefs.SetString("UNLOCKED_FIRE_SKINS", value); }
        get { return PlayerPrefs.GetString("UNLOCKED_FIRE_SKINS", "_0_"); }
    }
    public int LAST_SELECTED_FIRE_SKIN_GRID_ITEM
    {
        set { PlayerPrefs.SetInt("LAST_SELECTED_FIRE_SKIN_GRID_ITEM", value); }
        get { return PlayerPrefs.GetInt("LAST_SELECTED_FIRE_SKIN_GRID_ITEM", 0); }
    }

    public string UNLOCKED_DRONES_SKINS
    {
        set { PlayerPrefs.SetString("UNLOCKED_DRONES_SKINS", value); }
        get { return PlayerPrefs.GetString("UNLOCKED_DRONES_SKINS", "_0_"); }
    }
    public int LAST_SELECTED_DRONES_SKIN_GRID_ITEM
    {
        set { PlayerPrefs.SetInt("LAST_SELECTED_DRONES_SKIN_GRID_ITEM", value); }
        get { return PlayerPrefs.GetInt("LAST_SELECTED_DRONES_SKIN_GRID_ITEM", 0); }
    }


    public static SkinManager instance;
    /// <summary>
    /// Sets the static instance in Awake so that other scripts can reach it from their Start or
    /// later.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        fireSkinGridItemList = new List<FireSkinGridItem>();

        // Always builds exactly eight items, whatever the list sizes are.
        for (int i = 0; i < 8; i++)
        {
            GameObject tempFireSkinPrefab = Instantiate(fireSkinGridItemPrefab);
            tempFireSkinPrefab.transform.SetParent(fireSkinGridItemParent);
            tempFireSkinPrefab.transform.localScale = Vector2.one;
            FireSkinGridItem fireSkinGridItem = tempFireSkinPrefab.GetComponent<FireSkinGridItem>();

            bool _isUnlocked = false;
            // A plain substring check on the saved string. With the default "_0_", only i = 0 is
            // unlocked.
            if (UNLOCKED_FIRE_SKINS.Contains("" + i))
            {
                _isUnlocked = true;
            }

            fireSkinGridItem.init(i, fireSkinGridItemImageList[i], _isUnlocked, (i == LAST_SELECTED_FIRE_SKIN_GRID_ITEM), fireSkinBoughtValueList[i]);
            fireSkinGridItemList.Add(fireSkinGridItem);
            tempFireSkinPrefab.SetActive(true);
        }

        dronesSkinGridItemList = new List<DronesSkinGridItem>();

        for (int i = 0; i < 8; i++)
        {
            GameObject tempDronesSkinPrefab = Instantiate(dronesSkinGridItemPrefab);
            tempDronesSkinPrefab.transform.SetParent(dronesSkinGridItemParent);
            tempDronesSkinPrefab.transform.localScale = Vector2.one;
            DronesSkinGridItem dronesSkinGridItem = tempDronesSkinPrefab.GetComponent<DronesSkinGridItem>();

            bool _isUnlocked = false;
            if (UNLOCKED_DRONES_SKINS.Contains("" + i))
            {
                _isUnlocked = true;
            }

            bool _isComingSoon = false;
            // Drone items with ids 6 and 7 are built as coming soon; checkButtons skips them for
            // the finger.
            if (i >= 6)
            {
                _isComingSoon = true;
            }

            dronesSkinGridItem.init(i, dronesSkinGridItemImageList[i], _isUnlocked, (i == LAST_SELECTED_DRONES_SKIN_GRID_ITEM), dronesSkinBoughtValueList[i], _isComingSoon);
            dronesSkinGridItemList.Add(dronesSkinGridItem);
            tempDronesSkinPrefab.SetActive(true);
        }
        // Runs only after both lists exist, because checkButtons walks over both of them.
        checkButtons();
    }

    /// <summary>
    /// Shooting is blocked while either shop panel is visible anywhere in the hierarchy.
    /// </summary>
    public bool shootingAllowed()
    {
        if (dronesPanel.activeInHierarchy || firesPanel.activeInHierarchy)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void dronesPanelButtonClicked()
    {
        // 255/255, 120/255, 0 gives full red, about 47% green and no blue, which is the orange
        // active-tab colour.
        dronesPanelButtonText.color = new Color(255f / 255f, 120f / 255f, 0 / 255f);
        firesPanelButtonText.color = Color.black;
        dronesPanel.SetActive(true);
        firesPanel.SetActive(false);
    }

    public void firesPanelButtonClicked()
    {
        firesPanelButtonText.color = new Color(255f / 255f, 120f / 255f, 0 / 255f);
        dronesPanelButtonText.color = Color.black;
        dronesPanel.SetActive(false);
        firesPanel.SetActive(true);
    }

    /// <summary>
    /// Saves the id first, then clears the highlight on every item and sets it on the chosen one,
    /// so exactly one fire item stays highlighted.
    /// </summary>
    public void fireSkinSelected(FireSkinGridItem fireSkinGridItem)
    {
        LAST_SELECTED_FIRE_SKIN_GRID_ITEM = fireSkinGridItem.fireSkinGridItemId;
        foreach (FireSkinGridItem _fireSkinGridItem in fireSkinGridItemList)
        {
            _fireSkinGridItem.setSelected(false);
        }
        fireSkinGridItem.setSelected(true);
    }
    /// <summary>
    /// The drone counterpart of fireSkinSelected; also tells the player to swap its drone visuals.
    /// </summary>
    public void dronesSkinSelected(DronesSkinGridItem dronesSkinGridItem)
    {
        // This id is what Start compares against when it rebuilds the grid, so the choice lasts
        // across sessions.
        LAST_SELECTED_DRONES_SKIN_GRID_ITEM = dronesSkinGridItem.dronesSkinGridItemId;
        foreach (DronesSkinGridItem _dronesSkinGridItem in dronesSkinGridItemList)
        {
            _dronesSkinGridItem.setSelected(false);
        }
        dronesSkinGridItem.setSelected(true);
        PlayerController.instance.droneSkinChanged();
    }

    public void fireSkinBought(FireSkinGridItem fireSkinGridItem, int prizeToBuy)
    {
        // Adds "_id_" to the saved string. Buying skin 3 from the default gives "_0__3_".
        UNLOCKED_FIRE_SKINS = UNLOCKED_FIRE_SKINS + "_" + fireSkinGridItem.fireSkinGridItemId + "_";
        // Selecting right after the unlock makes the new skin the active one and saves it as the
        // last choice.
        fireSkinSelected(fireSkinGridItem);
        GameController.instance.spendGold(prizeToBuy);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GAEvent:FIRES_SKIN_BOUGHT_" + fireSkinGridItem.fireSkinGridItemId, 1f);
    }
    public void dronesSkinBought(DronesSkinGridItem dronesSkinGridItem, int prizeToBuy)
    {
        UNLOCKED_DRONES_SKINS = UNLOCKED_DRONES_SKINS + "_" + dronesSkinGridItem.dronesSkinGridItemId + "_";
        dronesSkinSelected(dronesSkinGridItem);
        GameController.instance.spendGold(prizeToBuy);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GAEvent:DRONES_SKIN_BOUGHT_" + dronesSkinGridItem.dronesSkinGridItemId, 1f);
    }

    /// <summary>
    /// Called from Start and from UIController.UpdateGoldCount, so the buyable states follow the
    /// current gold.
    /// </summary>
    public void checkButtons()
    {
        //check FireSkinGridItems
        foreach (FireSkinGridItem _fireSkinGridItem in fireSkinGridItemList)
        {
            _fireSkinGridItem.checkIfBuyable();
        }
        //check DronesSkinGridItems
        foreach (DronesSkinGridItem _dronesSkinGridItem in dronesSkinGridItemList)
        {
            _dronesSkinGridItem.checkIfBuyable();
        }

        //check fingers
        foreach (FireSkinGridItem _fireSkinGridItem in fireSkinGridItemList)
        {
            // Stops at the first unowned fire skin that can be afforded. For example, with 100
            // gold and a price of 80 the finger turns on.
            if(!_fireSkinGridItem.isBought && (GameController.instance.GoldCount >= _fireSkinGridItem.prizeToBuy))
            {
                skinFinger.SetActive(true);
                break;
            }
        }
        // Same check for drones, skipping coming-soon items. This method only ever turns the
        // finger on and never hides it.
        foreach (DronesSkinGridItem _dronesSkinGridItem in dronesSkinGridItemList)
        {
            if(!_dronesSkinGridItem.isComingSoon && !_dronesSkinGridItem.isBought && (GameController.instance.GoldCount >= _dronesSkinGridItem.prizeToBuy))
            {
                skinFinger.SetActive(true);
                break;
            }
        }
    }
}
