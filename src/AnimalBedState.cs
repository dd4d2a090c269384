/// <summary>
/// No member is named by any caller; the field that holds it keeps the value 0.
/// </summary>
public enum AnimalBedState
{
}
