/*
 * Builds the dance level menu with RoomScene's helpers: the sound, a canvas, and a
 * DancingLevelDisplay with its coin text and PersistantDataLoad prefab. One item is made for each
 * entry of Sequences. Each item is a button that calls its Load, with a transparent greyed-out
 * overlay and a DancingLevelData drawn from the three parallel arrays. A MenuSceneManager button
 * opens "FlyingPrototype".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // "PrototypeMenu": the dance level menu (DancingLevelDisplay, one button a level, locked above the
    // level reached) and the MenuSceneManager button that opens the flying game.
    public static class PrototypeMenuScene
    {
        // Designer values, plain: the dance levels' round lengths, speeds and rewards.
        static readonly int[][] Sequences = { new[] { 2, 3 }, new[] { 2, 3, 4 }, new[] { 3, 4, 5 }, new[] { 3, 4, 5, 6 }, new[] { 4, 5, 6, 7 } };
        /// <summary>
        /// Speeds and Rewards are indexed in step with Sequences, so each needs at least
        /// Sequences.Length (5) entries.
        /// </summary>
        static readonly float[] Speeds = { 2f, 2.5f, 3f, 3.5f, 4f };
        static readonly int[] Rewards = { 10, 15, 20, 25, 30 };

        public static void Build()
        {
            RoomScene.BuildSound();
            GameObject canvas = RoomScene.BuildCanvas();
            DancingLevelDisplay display = GameScenes.Make("LevelDisplay").AddComponent<DancingLevelDisplay>();
            display.coinText = RoomScene.Panel("Coins", canvas.transform).AddComponent<TMPro.TextMeshProUGUI>();
            display.persistantDataLoadPrefab = GameScenes.MakePrefab("PersistantDataLoad");
            display.persistantDataLoadPrefab.AddComponent<PersistantDataLoad>();

            display.items = new DancingLevelDisplayItem[Sequences.Length];
            for (int i = 0; i < Sequences.Length; i++)
            {
                GameObject level = RoomScene.Panel("Level" + i, canvas.transform);
                ((RectTransform)level.transform).anchoredPosition = new Vector2(-240f + 120f * i, 0f);
                level.AddComponent<Image>();
                DancingLevelDisplayItem item = level.AddComponent<DancingLevelDisplayItem>();
                // The button and the item share a GameObject, and a click calls that item's Load.
                level.AddComponent<Button>().onClick.AddListener(item.Load);
                item.greyedOut = RoomScene.Panel("GreyedOut", level.transform).AddComponent<Image>();
                // The overlay starts transparent and lets taps through to the level button.
                item.greyedOut.color = Color.clear;
                item.greyedOut.raycastTarget = false;
                // level is 0-based, while opponentSkin runs from 1 to 5. Level 2, for example,
                // gets skin 3, speed 3 and reward 20.
                item.data = new DancingLevelData { level = i, opponentSkin = i + 1, levelSpeed = Speeds[i], sequence = Sequences[i], reward = Rewards[i] };
                display.items[i] = item;
            }

            MenuSceneManager menu = GameScenes.Make("MenuSceneManager").AddComponent<MenuSceneManager>();
            // The lambda captures menu and loads the scene by name.
            RoomScene.MakeButton("Flying", canvas.transform, new Vector2(0f, -200f), () => menu.LoadScene("FlyingPrototype"));
        }
    }
}
