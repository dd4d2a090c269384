/*
 * Pairs a line-art texture with a same-sized RenderTexture that holds the painted colour. Start
 * stacks parts in depth by sibling order, creates the render texture, binds it as "_ColorTex" next
 * to the line art on the material, and clears it to white. ColoringController draws into rt
 * through its drawCamera. Update scales the child mesh to the texture's pixels / 100, and
 * OnDestroy releases rt.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColoringPart : MonoBehaviour {
	public Texture2D texture;
	public MeshRenderer rend;
	public RenderTexture rt;
	public Material originalMaterial;
	public Vector2Int size;

	void OnValidate() {
		if (texture == null) {
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) {
				texture = sr.sprite.texture;
			}
		}
		if (rend == null) {
			rend = GetComponentInChildren<MeshRenderer>();
			rend.transform.localPosition = Vector3.zero;
		}
		rend.material = originalMaterial;
	}

	// Start is called before the first frame update
	void Start() {
		Vector3 v = transform.position;
		// Example: sibling index 3 gives z of -0.3, so later siblings sit nearer the cameras
		// placed on the negative-z side.
		v.z = transform.GetSiblingIndex() * -0.1f;
		transform.position = v;

		rt = new RenderTexture(texture.width, texture.height, 0);

		rend.material = originalMaterial;
		rend.material.SetTexture("_ColorTex", rt);
		rend.material.mainTexture = texture;
		


		RenderTexture.active = rt;
		GL.Clear(true, true, Color.white);
		RenderTexture.active = null;
	}

	void OnDestroy() {
		if (rt != null) {
			rt.Release();
		}
	}

	// Update is called once per frame
	void Update() {
		if (texture == null) {
			return;
		}
		rend.transform.localScale = new Vector3(texture.width / 100f, texture.height / 100f, 1);
	}
}
