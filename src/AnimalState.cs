/// <summary>
/// Walking is 0, the state an animal reads as before its first SetState; no OnStateEnd case runs
/// for it.
/// </summary>
public enum AnimalState
{
    Walking,
    Waiting,
    Running,
    Jumping,
    MidAir,
    GetBackUp,
    Dragging,
    PhysicsTakeOver,
    Dizzy,
    InToy,
    InPod,
    InBed,
    Sleeping,
    Talking,
    Dancing,
    ShowAffection,
    StopForFood,
    WaitingForFood,
    Eating,
    Pooping
}
