public enum PlayerType
{
    Blue,
    Red,
}

public enum HookState
{
    Idle,
    Rotate,
    Shoot,
    Back,
    Wait,
}

public enum LinkState
{
    None,
    Grow,
    Active,
}

public enum ResState
{
    Stop,
    Move,
}

public enum TagType
{
    HookHead,
    Line,
    CraftHead,
    Res,
    Limit,
}

public enum AnimType
{
    Idle,
    Happy,
    Angry,
    Victory,
    Lose,
}

public enum WindowType
{
    Normal,
}

public enum OpenAnimType
{
    None,
}

public enum SendType
{
    HpChange,
    HookHeadHitRes,
    HookHeadHitLimit,
    CraftHeadHitLine,
    LinkEnd,
}
