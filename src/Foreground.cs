/*
 * Sizes the play area from inspector values, in edit mode as well as play mode. It publishes the
 * scaled depth, half length and side wall angle to World and fits four 20-unit-thick box colliders
 * around the area.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Foreground : MonoBehaviour
{
	public float	sceneLength = 3;
	[Range(0.5f, 1.5f)]
	public float	sceneDepth = 0.5f;
	[Range(0.5f, 89.5f)]
	public float	sideWallAngle = 10;

	public GameObject	bottomCollider;
	public GameObject	backCollider;
	public GameObject	leftCollider;
	public GameObject	rightCollider;

	void Start()
	{
		Resize();
	}

	void Resize ()
	{
		// Inspector values are scaled by 10; with depth 0.5 and angle 10 the offset is tan(-10°)·5
		// ≈ -0.88, which moves each side wall outward by 0.88.
		float offset = Mathf.Tan(-sideWallAngle * Mathf.Deg2Rad) * sceneDepth * 10;

		World.sceneDepth = sceneDepth * 10;
		World.sceneLength = sceneLength * 10 / 2;
		World.sideWallAngleTan = Mathf.Tan(-sideWallAngle * Mathf.Deg2Rad);
		World.sideWallAngleRads = sideWallAngle * Mathf.Deg2Rad;

		ResizeColliders(offset);
	}

	void ResizeColliders(float sideWallOffsetX)
	{
		float thickness = 20;
		
		if (bottomCollider != null)
		{
			BoxCollider boxCollider = bottomCollider.GetComponent<BoxCollider>();

			// Centering half the thickness below y = 0 keeps the top face at ground level; with
			// length 3 the width is 30 + 1.76 + 40 = 71.76.
			boxCollider.size = new Vector3(sceneLength * 10 - sideWallOffsetX * 2 + thickness * 2, thickness, thickness);
			boxCollider.center = new Vector3(0, -thickness / 2, 0);
		}

		if (backCollider != null)
		{
			BoxCollider boxCollider = backCollider.GetComponent<BoxCollider>();

			boxCollider.size = new Vector3(sceneLength * 10 - sideWallOffsetX * 2 + thickness * 2, thickness * 3, thickness);
			boxCollider.center = new Vector3(0, thickness / 2, sceneDepth * 10 + thickness / 2);
		}

		if (leftCollider != null)
		{
			BoxCollider boxCollider = leftCollider.GetComponent<BoxCollider>();

			boxCollider.size = new Vector3(thickness, thickness * 3, thickness * 3);
			// In that example the inner face sits at -(15 + 0.88), the half length plus the wall
			// offset.
			boxCollider.center = new Vector3(-(sceneLength * 5 - sideWallOffsetX) - thickness / 2, 0, 0);
		}

		if (rightCollider != null)
		{
			BoxCollider boxCollider = rightCollider.GetComponent<BoxCollider>();

			boxCollider.size = new Vector3(thickness, thickness * 3, thickness * 3);
			boxCollider.center = new Vector3(sceneLength * 5 - sideWallOffsetX + thickness / 2, 0, 0);
		}
	}
}
