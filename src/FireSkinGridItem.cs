/// <summary>
/// A fire (ball) skin in the shop grid.
/// </summary>
public class FireSkinGridItem : SkinGridItem
{
    public int fireSkinGridItemId;

    public void init(int id, UnityEngine.Sprite sprite, bool isUnlocked, bool isSelected, int price)
    {
        // The id is kept so SkinManager can tell which fire skin was chosen.
        fireSkinGridItemId = id;
        // Passing false for comingSoon means a fire skin shows its price, never "SOON", and
        // becomes pressable once gold covers it.
        setup("FireSkin" + id, sprite, isUnlocked, isSelected, price, false);
    }

    protected override void select()
    {
        SkinManager.instance.fireSkinSelected(this);
    }

    protected override void buy()
    {
        SkinManager.instance.fireSkinBought(this, prizeToBuy);
    }
}
