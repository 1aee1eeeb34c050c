/*
 * 모든 캐릭터의 상태를 남본으로 함
 * 그러나 캐릭터마다 가능한 상태는 다를 수 있음
 */
public enum AnimationStateType
{
    Idle,
    Run,
    Swing, //선공격
    Eat,
    Walk,
    Seat,
    Lie,
    Spa,
    Fishing
}
/// <summary>
/// Underlying values run Front 0, Left 1, Right 2, Back 3.
/// </summary>
public enum AnimationDirection
{
    Front,
    Left,
    Right,
    Back
}
