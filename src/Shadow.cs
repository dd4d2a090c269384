/*
 * Keeps a shadow under a target. X and z follow the target, y comes from World.GetYFromZ plus
 * offset, and the sprite hides while the target is inactive or gone.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	public float offset;
	public Transform target;
	public SpriteRenderer sprite;
	bool spriteExists;

	private void Awake()
	{
		if (target == null)
		{
			// Taken in Awake because Start reparents this object, keeping its world position,
			// after which it no longer moves with its old parent.
			target = transform.parent;
		}
		sprite = GetComponent<SpriteRenderer>();
		spriteExists = sprite != null;
	}

	// Start is called before the first frame update
	void Start()
    {
		transform.SetParent(World.instance.gameParent, true);
	}

	// Update is called once per frame
	void Update()
	{
		if (target == null)
		{
			if (spriteExists)
				sprite.enabled = false;
			return;
		}

		if(spriteExists)
		{
			if(target.gameObject.activeInHierarchy != sprite.enabled)
			{
				sprite.enabled = target.gameObject.activeInHierarchy;
			}
		}

		Vector3 pos = target.position;
		pos.y = World.GetYFromZ(pos.z) + offset;
		pos.z += 0.01f;
		transform.position = pos;
	}
}
