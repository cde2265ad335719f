/*
 * Phases of a game; player collision with the level runs only while Running.
 */
namespace mmp1;

public enum GameState
{
    Running,
    GameOver,
    Victory
}
