/// <summary>
/// One level of the sequence game: how many animals take part, the coins for repeating the
/// sequence correctly and the sequence length.
/// </summary>
[System.Serializable]
public class SequenceLevel
{
    public int animalCount;
    public int coins;
    public int jumpCount;
}
