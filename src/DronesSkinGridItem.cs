/// <summary>
/// A drone skin in the shop grid; a coming-soon one can't be bought.
/// </summary>
public class DronesSkinGridItem : SkinGridItem
{
    public int dronesSkinGridItemId;

    public void init(int id, UnityEngine.Sprite sprite, bool isUnlocked, bool isSelected, int price, bool comingSoon)
    {
        dronesSkinGridItemId = id;
        setup("DroneSkin" + id, sprite, isUnlocked, isSelected, price, comingSoon);
    }

    protected override void select()
    {
        SkinManager.instance.dronesSkinSelected(this);
    }

    protected override void buy()
    {
        SkinManager.instance.dronesSkinBought(this, prizeToBuy);
    }
}
