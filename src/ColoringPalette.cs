using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One swatch, created by ColoringController with its colour and index already set.
/// </summary>
public class ColoringPalette : MonoBehaviour {
	public Button btn;
	public Color color;
	public int index;

	// Start is called before the first frame update
	void Start() {
		btn.onClick.AddListener(() => {
			ColoringController.instance.drawColor = color;
            ColoringController.instance.paletteMark.SetParent(transform);
			ColoringController.instance.paletteMark.localPosition = Vector3.zero;
            SoundController.instance.PlaySound(Sounds.ButtonClick);
		});

		// The swatch at index 7 receives the selection mark at start-up.
		if (index == 7) {
			ColoringController.instance.paletteMark.SetParent(transform);
			ColoringController.instance.paletteMark.localPosition = Vector3.zero;
		}

		ColorBlock cb = btn.colors;
		cb.normalColor = color;
		cb.selectedColor = color;
		// Button tints come from scaling the swatch colour, so each state stays close to the
		// swatch; the disabled one keeps its alpha.
		cb.disabledColor = new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, color.a);
		cb.highlightedColor = color * 1.1f;
		cb.pressedColor = color * 0.9f;
		btn.colors = cb;
	}
}
