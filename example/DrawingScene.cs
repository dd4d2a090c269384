/*
 * Builds the coloring scene: the message toast first, then a ColoringController with three
 * cameras, a selection screen with one button and one hidden picture for each entry in
 * PictureCamSizes, a painting UI that starts hidden, a palette prefab and a fade image. The length
 * of PictureCamSizes sets the size of the button, lock, picture and canvas arrays. MakeCanvas,
 * Panel and MakeButton are internal helpers that create the UI objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // Scene 3, Drawing: the coloring game. ColoringController with its cameras (game, draw, and the save
    // camera that carries ColoringSave), the selection screen's picture buttons (child 2 is the lock), the
    // painting UI (tools, palette, clear, done, back) and the pictures: child 0 the canvas (its ColoringPart
    // gives the picture's size), child 1 the draw area, child 2 the parts that the bucket fills.
    public static class DrawingScene
    {
        // Designer values, plain.
        static readonly float[] PictureCamSizes = { 4f, 4.5f, 5f, 5.5f };
        /// <summary>
        /// Sizes are in pixels; colliders divide by 100, so 400 by 300 becomes a 4 by 3 unit draw
        /// area.
        /// </summary>
        static readonly Vector2Int PictureSize = new Vector2Int(400, 300);
        static readonly float[] PartsX = { -1f, 0f, 1f };
        /// <summary>
        /// Each part's collider is 100 / 100 = 1 unit wide, so at x = -1, 0 and 1 the three parts
        /// meet edge to edge.
        /// </summary>
        const int PartPixels = 100;
        const float DrawSize = 10f;
        const float ColorSpacing = 20f;
        static readonly Color[] Colors =
        {
            new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(0f, 1f, 1f),
            new Color(0f, 0f, 1f), new Color(1f, 0f, 1f), Color.black, new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.4f, 0.2f)
        };

        public static void Build()
        {
            BuildToast();
            GameObject go = GameScenes.Make("ColoringController");
            ColoringController c = go.AddComponent<ColoringController>();
            // All three cameras sit at (0, 0, -10), and only the game camera is tagged MainCamera.
            c.gameCamera = MakeCamera("Main Camera");
            c.gameCamera.tag = "MainCamera";
            c.drawCamera = MakeCamera("DrawCamera");
            c.saveCamera = MakeCamera("SaveCamera");
            // ColoringSave is placed on the save camera and is given that same camera.
            c.save = c.saveCamera.gameObject.AddComponent<ColoringSave>();
            c.save.cam = c.saveCamera;
            c.drawSize = DrawSize;
            c.prefabDrawCircle = Stamp("DrawCircle");
            c.prefabDrawRect = Stamp("DrawRect");
            c.colorsList = Colors;
            c.pictureCamSizes = PictureCamSizes;

            Transform canvas = MakeCanvas("Canvas");
            c.uiSelection = Panel("Selection", canvas);
            // Four sizes give four buttons, locks, pictures and canvases.
            int count = PictureCamSizes.Length;
            c.pictureButtons = new Button[count];
            c.pictureLocks = new bool[count];
            c.pictures = new GameObject[count];
            c.pictureCanvases = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // Buttons step 200 apart from x = -300: -300, -100, 100, 300. They get no click
                // listener here.
                c.pictureButtons[i] = MakeButton("PictureButton" + i, c.uiSelection.transform, new Vector2(-300f + 200f * i, 0f), null);
                // Array order sets the sibling index, so Lock lands at index 2; reordering the
                // list would move it.
                foreach (string child in new[] { "Preview", "Frame", "Lock" })
                {
                    Panel(child, c.pictureButtons[i].transform).AddComponent<Image>().raycastTarget = false;
                }
                // The out argument writes the picture's canvas straight into its array slot.
                c.pictures[i] = Picture(i, out c.pictureCanvases[i]);
            }
            MakeButton("Back", c.uiSelection.transform, new Vector2(-800f, 400f), c.Back);

            c.uiGame = Panel("GameUI", canvas);
            // Only the selection screen shows at start.
            c.uiGame.SetActive(false);
            Transform ui = c.uiGame.transform;
            c.btnBrush = MakeButton("Brush", ui, new Vector2(-800f, 200f), c.Brush);
            c.btnBucket = MakeButton("Bucket", ui, new Vector2(-800f, 50f), c.Bucket);
            c.btnEraser = MakeButton("Eraser", ui, new Vector2(-800f, -100f), c.Eraser);
            // Each On marker is a child of its tool button.
            c.goBrush = Panel("BrushOn", c.btnBrush.transform);
            c.goBucket = Panel("BucketOn", c.btnBucket.transform);
            c.goEraser = Panel("EraserOn", c.btnEraser.transform);
            MakeButton("Clear", ui, new Vector2(-800f, -250f), c.Clear);
            MakeButton("Done", ui, new Vector2(800f, 400f), c.Done);
            MakeButton("Back", ui, new Vector2(-800f, 400f), c.BackSelection);
            c.btnSave = Panel("Save", ui);
            c.colors = Panel("Colors", ui).transform;
            ((RectTransform)c.colors).anchoredPosition = new Vector2(0f, -450f);
            // The layout group lines the palette entries up in a row, 20 units apart.
            c.colors.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = ColorSpacing;
            c.paletteMark = Panel("PaletteMark", ui).transform;
            // A null parent leaves the prefab at the root. Its ColoringPalette gets the Button on
            // the same object.
            c.prefabColor = Host.Prefab(Panel("Color", null));
            c.prefabColor.AddComponent<Image>();
            c.prefabColor.AddComponent<ColoringPalette>().btn = c.prefabColor.AddComponent<Button>();

            // The fade is the last child under the canvas, so it draws on top, and it ignores
            // raycasts.
            c.imgFade = Panel("Fade", canvas).AddComponent<Image>();
            c.imgFade.raycastTarget = false;
        }

        /// <summary>
        /// Canvas plus GraphicRaycaster, so buttons under it can be clicked; unlike the Basketball
        /// canvas, there is no CanvasScaler.
        /// </summary>
        internal static Transform MakeCanvas(string name)
        {
            GameObject canvas = new GameObject(name, typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            return canvas.transform;
        }

        internal static GameObject Panel(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static Button MakeButton(string name, Transform parent, Vector2 position, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = Panel(name, parent);
            ((RectTransform)go.transform).anchoredPosition = position;
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            // A null callback is allowed and simply adds no listener, as with the picture buttons.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        static Camera MakeCamera(string name)
        {
            GameObject go = GameScenes.Make(name);
            go.transform.position = new Vector3(0f, 0f, -10f);
            return go.AddComponent<Camera>();
        }

        static GameObject Stamp(string name)
        {
            GameObject go = GameScenes.MakePrefab(name);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static GameObject Picture(int index, out GameObject canvas)
        {
            GameObject picture = GameScenes.Make("Picture" + index);
            // The picture root is deactivated first, so every child created under it is inactive
            // in the hierarchy too.
            picture.SetActive(false);
            canvas = Part("Canvas", picture.transform, PictureSize.x, PictureSize.y).gameObject;
            // Only the canvas part gets a size; the smaller parts keep whatever default
            // ColoringPart gives.
            canvas.GetComponent<ColoringPart>().size = PictureSize;

            GameObject area = GameScenes.Make("DrawArea", picture.transform);
            // At local z = 1, the draw area is one unit farther from the cameras at z = -10 than
            // the canvas.
            area.transform.localPosition = new Vector3(0f, 0f, 1f);
            BoxCollider2D areaCollider = area.AddComponent<BoxCollider2D>();
            areaCollider.size = new Vector2(PictureSize.x / 100f, PictureSize.y / 100f);
            // The PictureDrawArea sits on the picture root but refers to the collider on its
            // DrawArea child.
            picture.AddComponent<PictureDrawArea>().drawAreaCollider = areaCollider;

            Transform parts = GameScenes.Make("Parts", picture.transform).transform;
            foreach (float x in PartsX)
            {
                ColoringPart part = Part("Part", parts, PartPixels, PartPixels);
                part.transform.localPosition = new Vector3(x, 0f, 0f);
                // Each part gets a 1 by 1 unit collider.
                part.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * (PartPixels / 100f);
            }
            return picture;
        }

        // A piece of line art (a blank texture) shown by a mesh child with its own material.
        static ColoringPart Part(string name, Transform parent, int width, int height)
        {
            ColoringPart part = GameScenes.Make(name, parent).AddComponent<ColoringPart>();
            // The texture matches the requested pixel size, and the renderer lives on a Mesh
            // child.
            part.texture = new Texture2D(width, height);
            part.rend = GameScenes.Make("Mesh", part.transform).AddComponent<MeshRenderer>();
            part.originalMaterial = new Material();
            return part;
        }

        // The toast that GlobalMessage shows; it keeps one copy across scenes.
        public static void BuildToast()
        {
            Transform toast = MakeCanvas("GlobalMessage");
            toast.gameObject.AddComponent<GlobalMessage>();
            // The message text is a child of the toast canvas.
            Panel("Text", toast).AddComponent<Text>().text = "No video is ready. Please try again later.";
        }
    }
}
