/// <summary>
/// Names what an animal plays; each PlayAnimation override maps it to its own animation lists, so
/// the values are not indexes. Idle is 0.
/// </summary>
public enum Animations
{
    Idle,
    IdleDirectional,
    Walk,
    WalkDirectionalRandom,
    WalkDizzyDirectional,
    Run,
    TreadmillRun,
    InTheAir,
    Squat,
    Lay,
    Pickup,
    Dance,
    Slide,
    SwingDirectional,
    DirectionAnim,
    DirectionResponse,
    ComunicationEmotions,
    ClickEmotions,
    CollisionEmotions,
    Neutral,
    Talk,
    EyesClose,
    Surprise,
    InLove,
    TongueOut,
    TongueEyes,
    EatStart,
    EatStartSide,
    Chew,
    Eat,
    EatEnd
}
