/// <summary>
/// The value is the Spine track index: movement 0, emotion 1, eat 2, wings 3.
/// </summary>
public enum AnimationTrack
{
    movement,
    emotion,
    eat,
    wings
}
