// Stand-in for UnityEngine.LayerMask: a bit per layer, and the project's layer names (Unity's built-in
// ones, plus those the host adds with AddLayer when it builds its scenes).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static string[] names;
        [SerializeField] int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { m_Mask = value };
        }

        // Made on first use, so that the table comes back to Unity's built-in names after Host.Reset.
        static string[] Names()
        {
            if (names == null)
            {
                names = new string[32];
                names[0] = "Default";
                names[1] = "TransparentFX";
                names[2] = "Ignore Raycast";
                names[4] = "Water";
                names[5] = "UI";
            }
            return names;
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names(), layerName);
        }

        // The host's part: names a user layer (0..31), as the project's tag manager does.
        public static void AddLayer(int index, string layerName)
        {
            Names()[index] = layerName;
        }
    }
}
