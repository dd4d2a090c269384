/// <summary>
/// Three results; Waiting (0) is the default before Correct or Wrong.
/// </summary>
public enum MachineResults {
    Waiting,
    Correct,
    Wrong
}
