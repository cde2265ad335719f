namespace mmp1;

// Names of all textures, sounds, musics and fonts the AssetManager keeps
public enum AssetsEnum
{
    /// <summary>
    /// World's static constructor loads every member from a file before any test builds a World.
    /// </summary>
    PlayerBig,
    PlayerSmall,
    TileMap,
    GameOver,
    Coin,
    EnemyHit,
    BlockHit,
    Jump,
    PlayerHit,
    PowerUp,
    BackgroundMusic,
    Victory,
    Arial
}
