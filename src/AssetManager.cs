/*
 * Loads textures, sounds, music and fonts from file paths into four dictionaries keyed by
 * AssetsEnum, reached through the one static Instance. Loading a name again overwrites the earlier
 * asset.
 */
using SFML.Audio;
using SFML.Graphics;

namespace mmp1;

// Singleton that loads assets once and keeps them by name for all other classes
public class AssetManager
{
    public static AssetManager Instance { get; } = new();

    public readonly Dictionary<AssetsEnum, Texture> Textures = new();
    public readonly Dictionary<AssetsEnum, Sound> Sounds = new();
    public readonly Dictionary<AssetsEnum, Music> Musics = new();
    public readonly Dictionary<AssetsEnum, Font> Fonts = new();

    private AssetManager()
    {
    }

    public void LoadTexture(AssetsEnum name, string path)
    {
        Textures[name] = new Texture(path);
    }

    public void LoadSound(AssetsEnum name, string path)
    {
        // Each call makes its own buffer, so the same file loaded under two names is decoded
        // twice.
        Sounds[name] = new Sound(new SoundBuffer(path));
    }

    public void LoadMusic(AssetsEnum name, string path)
    {
        Musics[name] = new Music(path);
    }

    public void LoadFont(AssetsEnum name, string path)
    {
        Fonts[name] = new Font(path);
    }
}
