namespace mmp1;

// (int)type % 10 indexes the player's animation frames; right and win variants reuse a frame range
public enum AnimationType
{
    IdleLeft = 0,
    WalkLeft = 1,
    RunLeft = 2,
    JumpLeft = 3,
    WalkRight = 4,
    RunRight = 5,
    IdleRight = 10,
    JumpRight = 13,
    Win = 20
}
