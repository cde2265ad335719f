namespace mmp1;

// Score added for each kind of hit
public enum Points
{
    None = 0,
    Coin = 200,
    Block = 50
}
