/// <summary>
/// Three dancing-state callbacks an implementer must provide: update, start and end.
/// </summary>
public interface IDanceable
{
    void DancingStateUpdate();
    void DancingStateStart();
    void DancingStateEnd();
}
