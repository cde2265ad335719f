/*
 * Kinds of tiles; the collision code switches on Coin, Mushroom and Enemy.
 */
namespace mmp1;

public enum TileType
{
    Others,
    Block,
    BreakableBlock,
    Depleted,
    Enemy,
    PowerUp,
    Mushroom,
    Coin
}
