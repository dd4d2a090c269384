/// <summary>
/// Three collider kinds; Unknown is last, at 2, so it is not the default.
/// </summary>
public enum TypeOfCollider {
	Box,           
	Circle,        
	Unknown        
}
