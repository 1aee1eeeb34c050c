/// <summary>
/// Declares language, light and movement kinds and a parameterless reward delegate.
/// </summary>
public enum Language
{
	English, Korean
}

public enum LightType
{
	White, Black
}

public delegate void GiveReward();
public enum MoveType
{ 
    Walk, Run
}
