/// <summary>
/// Four formation values, Diamond through Arrow, numbered 0 to 3.
/// </summary>
public enum DanceFormation {          
    Diamond,
    Line,
    Diagonal,           
    Arrow,            
}
