namespace mmp1;

// Content of a block, valued as the tile id in Item.csv
public enum Content
{
    None = -1,
    Mushroom = 77,
    Coins = 96
}
