using SFML.Graphics;
using SFML.Window;

namespace mmp1;

// Singleton that keeps the keyboard state from the window's key events
// GetKeyPressed: key is held, GetKeyDown: key went down in this frame
public class InputManager
{
    public static InputManager Instance { get; } = new();

    private readonly HashSet<Keyboard.Key> pressedKeys = new();
    private readonly HashSet<Keyboard.Key> downKeys = new();

    private InputManager()
    {
    }

    public void Initialize(RenderWindow window)
    {
        window.KeyPressed += OnKeyPressed;
        window.KeyReleased += OnKeyReleased;
    }

    private void OnKeyPressed(object? sender, KeyEventArgs e)
    {
        // Held keys repeat their event, only the first one counts as down
        if (pressedKeys.Add(e.Code))
        {
            downKeys.Add(e.Code);
        }
    }

    private void OnKeyReleased(object? sender, KeyEventArgs e)
    {
        pressedKeys.Remove(e.Code);
    }

    public bool GetKeyPressed(Keyboard.Key key)
    {
        return pressedKeys.Contains(key);
    }

    public bool GetKeyDown(Keyboard.Key key)
    {
        return downKeys.Contains(key);
    }

    // Ends the frame: keys that went down are now only held
    public void Update(float deltaTime)
    {
        downKeys.Clear();
    }
}
