// Stand-in for SFML.Net's SFML.Graphics: the members Gravity Glide calls, bound to CSFML 2.5 (libcsfml-graphics).
using System;
using System.Runtime.InteropServices;
using SFML.System;
using SFML.Window;

namespace SFML.Graphics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Only three named colors exist here, while SFML.Net's Color also has others such as Red,
        /// Green, Blue and Transparent.
        /// </summary>
        public static readonly Color Black = new(0, 0, 0);
        public static readonly Color White = new(255, 255, 255);
        public static readonly Color Cyan = new(0, 255, 255);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IntRect
    {
        public int Left, Top, Width, Height;

        public IntRect(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FloatRect
    {
        public float Left, Top, Width, Height;
    }

    // SFML.Net keeps a transformable's position on the managed side too
    public class Transformable
    {
        /// <summary>
        /// Only Position is kept here, while SFML.Net's Transformable also holds origin, rotation
        /// and scale and builds a transform from them.
        /// </summary>
        public Vector2f Position { get; set; }
    }

    /// <summary>
    /// Texture, Image, Font and View here never destroy their native objects, unlike SFML.Net,
    /// which frees them on Dispose or finalization.
    /// </summary>
    public class Texture
    {
        internal readonly IntPtr Ptr;

        public Texture(string filename)
        {
            Ptr = Native.Loaded(Native.sfTexture_createFromFile(filename, IntPtr.Zero), filename);
        }

        public Vector2u Size => Native.sfTexture_getSize(Ptr);
    }

    public class Image
    {
        private readonly IntPtr ptr;

        public Image(string filename)
        {
            ptr = Native.Loaded(Native.sfImage_createFromFile(filename), filename);
        }

        public Vector2u Size => Native.sfImage_getSize(ptr);

        public byte[] Pixels
        {
            get
            {
                var pixels = new byte[Size.X * Size.Y * 4];
                Marshal.Copy(Native.sfImage_getPixelsPtr(ptr), pixels, 0, pixels.Length);
                return pixels;
            }
        }
    }

    public class Font
    {
        internal readonly IntPtr Ptr;

        public Font(string filename)
        {
            Ptr = Native.Loaded(Native.sfFont_createFromFile(filename), filename);
        }
    }

    public class View
    {
        internal readonly IntPtr Ptr;

        public View() : this(Native.sfView_create())
        {
        }

        internal View(IntPtr ptr)
        {
            Ptr = ptr;
        }

        public Vector2f Center
        {
            get => Native.sfView_getCenter(Ptr);
            set => Native.sfView_setCenter(Ptr, value);
        }

        public Vector2f Size
        {
            get => Native.sfView_getSize(Ptr);
            set => Native.sfView_setSize(Ptr, value);
        }
    }

    /// <summary>
    /// Sprite and Text here do not derive from Transformable or Drawable as they do in SFML.Net, so
    /// position, scale and origin go straight to the native object.
    /// </summary>
    public class Sprite
    {
        internal readonly IntPtr Ptr = Native.sfSprite_create();
        private Texture texture;

        public Sprite(Texture texture)
        {
            this.texture = texture;
            Native.sfSprite_setTexture(Ptr, texture.Ptr, true);
        }

        ~Sprite() => Native.sfSprite_destroy(Ptr);

        public Texture Texture
        {
            get => texture;
            set => Native.sfSprite_setTexture(Ptr, (texture = value).Ptr, false);
        }

        public IntRect TextureRect
        {
            get => Native.sfSprite_getTextureRect(Ptr);
            set => Native.sfSprite_setTextureRect(Ptr, value);
        }

        public Vector2f Position
        {
            get => Native.sfSprite_getPosition(Ptr);
            set => Native.sfSprite_setPosition(Ptr, value);
        }

        public Vector2f Scale
        {
            get => Native.sfSprite_getScale(Ptr);
            set => Native.sfSprite_setScale(Ptr, value);
        }

        public Vector2f Origin
        {
            get => Native.sfSprite_getOrigin(Ptr);
            set => Native.sfSprite_setOrigin(Ptr, value);
        }

        public FloatRect GetGlobalBounds() => Native.sfSprite_getGlobalBounds(Ptr);
    }

    public class Text
    {
        internal readonly IntPtr Ptr = Native.sfText_create();
        private Font font;
        private string displayedString = "";

        ~Text() => Native.sfText_destroy(Ptr);

        public Font Font
        {
            get => font;
            set => Native.sfText_setFont(Ptr, (font = value).Ptr);
        }

        public string DisplayedString
        {
            get => displayedString;
            // The string goes to sfText_setString as a narrow C string, while SFML.Net sends it as
            // UTF-32 through sfText_setUnicodeString.
            set => Native.sfText_setString(Ptr, displayedString = value);
        }

        public uint CharacterSize
        {
            get => Native.sfText_getCharacterSize(Ptr);
            set => Native.sfText_setCharacterSize(Ptr, value);
        }

        public Vector2f Position
        {
            get => Native.sfText_getPosition(Ptr);
            set => Native.sfText_setPosition(Ptr, value);
        }

        public Vector2f Scale
        {
            get => Native.sfText_getScale(Ptr);
            set => Native.sfText_setScale(Ptr, value);
        }

        /// <summary>
        /// FillColor, OutlineColor and OutlineThickness can only be set here, while SFML.Net also
        /// lets them be read.
        /// </summary>
        public Color FillColor { set => Native.sfText_setFillColor(Ptr, value); }
        public Color OutlineColor { set => Native.sfText_setOutlineColor(Ptr, value); }
        public float OutlineThickness { set => Native.sfText_setOutlineThickness(Ptr, value); }

        public FloatRect GetGlobalBounds() => Native.sfText_getGlobalBounds(Ptr);
    }

    public class RenderWindow
    {
        private const uint DEFAULT_STYLE = 7; // titlebar, resize and close
        private const int EVENT_CLOSED = 0;
        private const int EVENT_KEY_PRESSED = 5;
        private const int EVENT_KEY_RELEASED = 6;

        private readonly IntPtr ptr;
        private View view;

        public event EventHandler Closed;
        public event EventHandler<KeyEventArgs> KeyPressed;
        public event EventHandler<KeyEventArgs> KeyReleased;

        public RenderWindow(VideoMode mode, string title)
        {
            ptr = Native.sfRenderWindow_create(mode, title, DEFAULT_STYLE, IntPtr.Zero);
            view = new View(Native.sfView_copy(Native.sfRenderWindow_getView(ptr)));
        }

        public bool IsOpen => Native.sfRenderWindow_isOpen(ptr);
        public Vector2u Size => Native.sfRenderWindow_getSize(ptr);

        public void SetIcon(uint width, uint height, byte[] pixels) => Native.sfRenderWindow_setIcon(ptr, width, height, pixels);
        public void SetVerticalSyncEnabled(bool enabled) => Native.sfRenderWindow_setVerticalSyncEnabled(ptr, enabled);

        // the view the window draws with; changes to it take effect at the next SetView, as in SFML
        public View GetView() => view;

        public void SetView(View view)
        {
            this.view = view;
            Native.sfRenderWindow_setView(ptr, view.Ptr);
        }

        public void Clear(Color color) => Native.sfRenderWindow_clear(ptr, color);
        /// <summary>
        /// Only Sprite and Text can be drawn, always with default render states, while SFML.Net's
        /// Draw takes any Drawable and optional states.
        /// </summary>
        public void Draw(Sprite sprite) => Native.sfRenderWindow_drawSprite(ptr, sprite.Ptr, IntPtr.Zero);
        public void Draw(Text text) => Native.sfRenderWindow_drawText(ptr, text.Ptr, IntPtr.Zero);
        public void Display() => Native.sfRenderWindow_display(ptr);
        public void Close() => Native.sfRenderWindow_close(ptr);

        /// <summary>
        /// Only close and key events are raised here, while SFML.Net's DispatchEvents also raises
        /// resize, focus, text, mouse and other events.
        /// </summary>
        public void DispatchEvents()
        {
            while (Native.sfRenderWindow_pollEvent(ptr, out Native.Event e))
            {
                switch (e.Type)
                {
                    case EVENT_CLOSED:
                        Closed?.Invoke(this, EventArgs.Empty);
                        break;
                    case EVENT_KEY_PRESSED:
                        KeyPressed?.Invoke(this, new KeyEventArgs(e.Code));
                        break;
                    case EVENT_KEY_RELEASED:
                        KeyReleased?.Invoke(this, new KeyEventArgs(e.Code));
                        break;
                }
            }
        }
    }

    internal static class Native
    {
        private const string LIB = "libcsfml-graphics.so.2.5";

        // sfEvent: a union of at most 20 bytes led by its type; a key event's code follows the type
        [StructLayout(LayoutKind.Sequential, Size = 32)]
        internal struct Event
        {
            public int Type;
            public Keyboard.Key Code;
        }

        /// <summary>
        /// A failed load throws InvalidOperationException rather than SFML.Net's
        /// LoadingFailedException.
        /// </summary>
        internal static IntPtr Loaded(IntPtr ptr, string filename) =>
            ptr != IntPtr.Zero ? ptr : throw new InvalidOperationException("Failed to load " + filename);

        [DllImport(LIB)] internal static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport(LIB)] internal static extern Vector2u sfTexture_getSize(IntPtr texture);
        [DllImport(LIB)] internal static extern IntPtr sfImage_createFromFile(string filename);
        [DllImport(LIB)] internal static extern Vector2u sfImage_getSize(IntPtr image);
        [DllImport(LIB)] internal static extern IntPtr sfImage_getPixelsPtr(IntPtr image);
        [DllImport(LIB)] internal static extern IntPtr sfFont_createFromFile(string filename);

        [DllImport(LIB)] internal static extern IntPtr sfView_create();
        [DllImport(LIB)] internal static extern IntPtr sfView_copy(IntPtr view);
        [DllImport(LIB)] internal static extern Vector2f sfView_getCenter(IntPtr view);
        [DllImport(LIB)] internal static extern void sfView_setCenter(IntPtr view, Vector2f center);
        [DllImport(LIB)] internal static extern Vector2f sfView_getSize(IntPtr view);
        [DllImport(LIB)] internal static extern void sfView_setSize(IntPtr view, Vector2f size);

        [DllImport(LIB)] internal static extern IntPtr sfSprite_create();
        [DllImport(LIB)] internal static extern void sfSprite_destroy(IntPtr sprite);
        [DllImport(LIB)] internal static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
        [DllImport(LIB)] internal static extern IntRect sfSprite_getTextureRect(IntPtr sprite);
        [DllImport(LIB)] internal static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rect);
        [DllImport(LIB)] internal static extern Vector2f sfSprite_getPosition(IntPtr sprite);
        [DllImport(LIB)] internal static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);
        [DllImport(LIB)] internal static extern Vector2f sfSprite_getScale(IntPtr sprite);
        [DllImport(LIB)] internal static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);
        [DllImport(LIB)] internal static extern Vector2f sfSprite_getOrigin(IntPtr sprite);
        [DllImport(LIB)] internal static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);
        [DllImport(LIB)] internal static extern FloatRect sfSprite_getGlobalBounds(IntPtr sprite);

        [DllImport(LIB)] internal static extern IntPtr sfText_create();
        [DllImport(LIB)] internal static extern void sfText_destroy(IntPtr text);
        [DllImport(LIB)] internal static extern void sfText_setFont(IntPtr text, IntPtr font);
        [DllImport(LIB)] internal static extern void sfText_setString(IntPtr text, string s);
        [DllImport(LIB)] internal static extern uint sfText_getCharacterSize(IntPtr text);
        [DllImport(LIB)] internal static extern void sfText_setCharacterSize(IntPtr text, uint size);
        [DllImport(LIB)] internal static extern Vector2f sfText_getPosition(IntPtr text);
        [DllImport(LIB)] internal static extern void sfText_setPosition(IntPtr text, Vector2f position);
        [DllImport(LIB)] internal static extern Vector2f sfText_getScale(IntPtr text);
        [DllImport(LIB)] internal static extern void sfText_setScale(IntPtr text, Vector2f scale);
        [DllImport(LIB)] internal static extern void sfText_setFillColor(IntPtr text, Color color);
        [DllImport(LIB)] internal static extern void sfText_setOutlineColor(IntPtr text, Color color);
        [DllImport(LIB)] internal static extern void sfText_setOutlineThickness(IntPtr text, float thickness);
        [DllImport(LIB)] internal static extern FloatRect sfText_getGlobalBounds(IntPtr text);

        [DllImport(LIB)] internal static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, uint style, IntPtr settings);
        [DllImport(LIB)] internal static extern bool sfRenderWindow_isOpen(IntPtr window);
        [DllImport(LIB)] internal static extern Vector2u sfRenderWindow_getSize(IntPtr window);
        [DllImport(LIB)] internal static extern void sfRenderWindow_setIcon(IntPtr window, uint width, uint height, byte[] pixels);
        [DllImport(LIB)] internal static extern void sfRenderWindow_setVerticalSyncEnabled(IntPtr window, bool enabled);
        [DllImport(LIB)] internal static extern IntPtr sfRenderWindow_getView(IntPtr window);
        [DllImport(LIB)] internal static extern void sfRenderWindow_setView(IntPtr window, IntPtr view);
        [DllImport(LIB)] internal static extern void sfRenderWindow_clear(IntPtr window, Color color);
        [DllImport(LIB)] internal static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, IntPtr states);
        [DllImport(LIB)] internal static extern void sfRenderWindow_drawText(IntPtr window, IntPtr text, IntPtr states);
        [DllImport(LIB)] internal static extern void sfRenderWindow_display(IntPtr window);
        [DllImport(LIB)] internal static extern void sfRenderWindow_close(IntPtr window);
        [DllImport(LIB)] internal static extern bool sfRenderWindow_pollEvent(IntPtr window, out Event e);
    }
}
