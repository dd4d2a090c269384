/// <summary>
/// Six scene values; CalneNorIntro is 0 and PostCard is 5.
/// </summary>
public enum Scenes
{
    CalneNorIntro,
    Game,
    Jumper,
    Drawing,
    Basketball,
    PostCard,
  
}
