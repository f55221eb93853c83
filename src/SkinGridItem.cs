using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of a skin grid: shows its sprite, a selected mark and its price or lock. Pressing it
/// selects an owned skin or buys an affordable one; FireSkinGridItem and DronesSkinGridItem tell
/// SkinManager which.
/// </summary>
public abstract class SkinGridItem : MonoBehaviour
{
    public Image skinImage;
    public GameObject selectedMark;
    public GameObject lockImage;
    public Text priceText;
    public bool isBought;
    public bool isComingSoon;
    public int prizeToBuy;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(clicked);
    }

    protected void setup(string itemName, Sprite sprite, bool isUnlocked, bool isSelected, int price, bool comingSoon)
    {
        gameObject.name = itemName;
        skinImage.sprite = sprite;
        isBought = isUnlocked;
        prizeToBuy = price;
        isComingSoon = comingSoon;
        priceText.text = comingSoon ? "SOON" : price.ToString();
        setSelected(isSelected);
        checkIfBuyable();
    }

    public void setSelected(bool isSelected)
    {
        selectedMark.SetActive(isSelected);
    }

    /// <summary>
    /// An owned skin can be pressed to select it; an unowned one only when it is on sale and the
    /// gold covers its price.
    /// </summary>
    public void checkIfBuyable()
    {
        lockImage.SetActive(!isBought);
        priceText.gameObject.SetActive(!isBought);
        GetComponent<Button>().interactable = isBought || (!isComingSoon && GameController.instance.GoldCount >= prizeToBuy);
    }

    void clicked()
    {
        if (isBought)
        {
            select();
        }
        else
        {
            isBought = true;
            buy();
        }
    }

    protected abstract void select();
    protected abstract void buy();
}
