/// <summary>
/// WaitForStart is 0; a dialog moves to InProgress, then Completed.
/// </summary>
public enum AnimalDialogState
{
    WaitForStart,
    InProgress,
    Completed
}
