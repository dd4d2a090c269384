/*
 * Plain value pairing an arrow direction with a position.
 */
using UnityEngine;

public struct JumpPad
{
	public ArrowDirection dir;
	public Vector3 pos;

	public JumpPad(ArrowDirection dir, Vector3 pos)
	{
		this.dir = dir;
		this.pos = pos;
	}
	
}
