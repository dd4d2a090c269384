/// <summary>
/// Two equip modes, Auto (0) and Force (1); Auto is the default.
/// </summary>
public enum EquipType
{
    Auto,
    Force
}
