namespace mmp1;

// Entry point: starts the game loop
public static class Program
{
    public static void Main()
    {
        // Tests never call this; World joins the same parts without the window.
        new Game().Run();
    }
}
