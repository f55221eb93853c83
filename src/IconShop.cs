/// <summary>
/// One entry of the icon shop; kazanmaOrani is its weight in the chance table of locked icons.
/// </summary>
[System.Serializable]
public class IconShop
{
    public int id;
    public ProductState state;
    public int kazanmaOrani;
}

public enum ProductState
{
    Locked,
    Unlocked
}
