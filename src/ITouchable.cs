public interface ITouchable
{
    /// <summary>
    /// Single member an implementer must provide to react to a DorvaraTouch.
    /// </summary>
    void OnTouch(DorvaraTouch touch);
}
