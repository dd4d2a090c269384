/// <summary>
/// Four sequence states, PlayingSequence (0) through GameOver (3).
/// </summary>
public enum SequenceState
{
    PlayingSequence,
    WaitingForInput,
    NewAnimal,
    GameOver
}
