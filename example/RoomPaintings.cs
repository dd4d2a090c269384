/*
 * Builds one Painting for each entry of PaintingsX, each with its own renderer and material, and
 * lists them on World in that order.
 */
using UnityEngine;

namespace Example
{
    // The room's paintings: one frame for each coloring picture, shown when its Picture<i>.png is saved.
    public static partial class RoomScene
    {
        // Designer values, plain.
        static readonly float[] PaintingsX = { -8f, -3f, 3f, 8f };
        const float PaintingY = 4f;
        const float PaintingScale = 0.5f;

        static void BuildPaintings(World world)
        {
            // The length comes from PaintingsX, giving four paintings.
            world.paintings = new Painting[PaintingsX.Length];
            for (int i = 0; i < PaintingsX.Length; i++)
            {
                Painting painting = GameScenes.Make("Painting" + i).AddComponent<Painting>();
                // Paintings hang in a row at y = 4, z = 6.
                painting.transform.position = new Vector3(PaintingsX[i], PaintingY, 6f);
                // pictureIndex equals the array index, so painting i shows picture i.
                painting.pictureIndex = i;
                painting.scale = PaintingScale;
                painting.rend = GameScenes.Make("Picture", painting.transform).AddComponent<MeshRenderer>();
                // Each painting gets its own material, so setting one picture leaves the others
                // unchanged.
                painting.rend.material = new Material();
                world.paintings[i] = painting;
            }
        }
    }
}
