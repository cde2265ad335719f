/*
 * Starts and stops music tracks and sound effects by looking each up by its enum key in the shared
 * asset manager.
 */
namespace mmp1;

// Easy access methods for music player. Used in other classes
public static class MusicHandler
{
    /// <summary>
    /// Read once when the class is first used; every later call reuses that instance.
    /// </summary>
    private static AssetManager manager = AssetManager.Instance;

    public static void PlayMusic(AssetsEnum music)
    {
        manager.Musics[music].Play();
    }

    public static void StopMusic(AssetsEnum music)
    {
        manager.Musics[music].Stop();
    }

    public static void PlaySound(AssetsEnum sound)
    {
        manager.Sounds[sound].Play();
    }

    public static void StopSound(AssetsEnum sound)
    {
        manager.Sounds[sound].Stop();
    }
}
