/*
 * Tests the coloring scene reached from the room: picture selection with free and locked pictures,
 * the bucket fill and Clear, brush and eraser sound loops, and saving a finished picture that the
 * room then hangs. The constructor and Dispose both delete Picture0 to Picture3 from the host's
 * persistent path, so each fact starts and ends with no saved picture. TapWorld turns a world
 * point into a tap through the game camera, and Held reads a part's render texture back as a
 * colour for comparison with the palette.
 */
using System;
using System.IO;
using BigGustave;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ColoringTests : GameTest, IDisposable
    {
        public ColoringTests()
        {
            // xUnit builds a new instance for each fact and disposes it afterwards; calling
            // Dispose here also clears pictures a run that never reached Dispose left behind.
            Dispose();
        }

        // No picture is saved before or after a test, as on a fresh install.
        public void Dispose()
        {
            for (int i = 0; i < 4; i++)
            {
                // File.Delete does nothing when the file is absent, so unsaved picture slots need
                // no check.
                File.Delete(Path.Combine(Host.PersistentDataPath, "Picture" + i + ".png"));
            }
        }

        // From the room, as the games list's Coloring button does.
        static ColoringController OpenColoring()
        {
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            World.instance.PlayDrawing();
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 3, 3f));
            Host.Run(0.5f);
            return ColoringController.instance;
        }

        static void TapWorld(ColoringController c, Vector3 world)
        {
            Vector3 p = c.gameCamera.WorldToScreenPoint(world);
            // Only x and y are kept; the depth from WorldToScreenPoint plays no part in a tap.
            Host.Tap(new Vector2(p.x, p.y));
        }

        // The colour a render texture holds, read back as ColoringSave reads its camera.
        static Color Held(RenderTexture rt)
        {
            // ReadPixels copies from the active render texture, so it is set first and reset to
            // null afterwards.
            RenderTexture.active = rt;
            Texture2D t = new Texture2D(1, 1);
            // Only the bottom-left pixel is read, which assumes the part's texture holds a single
            // colour.
            t.ReadPixels(new Rect(0, 0, 1, 1), 0, 0);
            RenderTexture.active = null;
            Pixel p = Png.Open(t.EncodeToPNG()).GetPixel(0, 0);
            // PNG channels are bytes from 0 to 255 and are scaled to Unity's 0 to 1 range; for
            // example, R = 255 gives 1 and R = 51 gives 0.2.
            return new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
        }

        [Fact]
        public void FreePicturesOpenAndALockedOneOpensAfterAWatchedVideoForGood()
        {
            ColoringController c = OpenColoring();
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[0]));
            Assert.True(c.uiGame.activeSelf);
            Assert.False(c.uiSelection.activeSelf);
            Assert.True(c.pictures[0].activeSelf);
            Assert.Equal(c.pictureCamSizes[0], c.gameCamera.orthographicSize);

            // Reloading the scene brings back the selection screen for the next picture.
            Host.LoadScene(3);
            Host.Step();
            c = ColoringController.instance;
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[2]));
            // With no reward video ready, a locked picture raises the global message and stays
            // closed.
            Assert.True(GlobalMessage.IsActive());
            Assert.False(c.pictures[2].activeSelf);

            WJUtils.rewardVideoReady = true;
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[2]));
            Host.Step();
            Assert.True(c.pictures[2].activeSelf);
            Assert.Equal(c.pictureCamSizes[2], c.gameCamera.orthographicSize);

            WJUtils.rewardVideoReady = false;
            Host.LoadScene(3);
            Host.Step();
            c = ColoringController.instance;
            // Child 2 of a picture button is the lock overlay: after the video it is hidden for
            // picture 2 but still shown for picture 3, and picture 2 opens without another video.
            Assert.False(c.pictureButtons[2].transform.GetChild(2).gameObject.activeSelf);
            Assert.True(c.pictureButtons[3].transform.GetChild(2).gameObject.activeSelf);
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[2]));
            Assert.True(c.pictures[2].activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WithAdsRemovedEveryPictureIsOpen()
        {
            WJUtils.SetAdsRemoved(true);
            ColoringController c = OpenColoring();
            Assert.False(c.pictureButtons[3].transform.GetChild(2).gameObject.activeSelf);
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[3]));
            Assert.True(c.pictures[3].activeSelf);
            // With ads removed, opening the last picture requested no reward video at all.
            Assert.Empty(WJUtils.rewardVideoRequests);
        }

        [Fact]
        public void TheBucketFillsAPartWithThePaletteColourAndClearWhitensIt()
        {
            ColoringController c = OpenColoring();
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[1]));
            Transform swatch = c.colors.GetChild(2);
            Host.Tap(UIRaycast.ScreenCenter(swatch));
            Host.Tap(UIRaycast.ScreenCenter(c.btnBucket));
            Assert.True(c.goBucket.activeSelf);
            // While the bucket is the active tool, its own button is disabled.
            Assert.False(c.btnBucket.interactable);

            ColoringPart part = c.pictures[1].transform.GetChild(2).GetChild(1).GetComponent<ColoringPart>();
            TapWorld(c, part.transform.position);
            Color colour = swatch.GetComponent<ColoringPalette>().color;
            // Held quantises to 1/255 steps and Color equality is exact, so the palette colour
            // must be a whole 8-bit value for this to match.
            Assert.Equal(colour, Held(part.rt));

            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find("Clear").transform));
            // Clear returns the filled part to white.
            Assert.Equal(Color.white, Held(part.rt));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BrushAndEraserStrokesLoopTheirOwnSoundOnlyOverTheDrawArea()
        {
            ColoringController c = OpenColoring();
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[0]));
            Vector3 inside = c.gameCamera.WorldToScreenPoint(new Vector3(1f, 0.5f, 0f));
            Vector3 outside = c.gameCamera.WorldToScreenPoint(new Vector3(3f, 0f, 0f));
            // The first pass uses the tool the picture opens with; tapping the eraser at the end
            // of that pass makes the second pass an eraser stroke.
            foreach (Sounds loop in new[] { Sounds.DrawLoop, Sounds.EraseLoop })
            {
                Host.Touch(c.gameCamera.WorldToScreenPoint(Vector3.zero), TouchPhase.Began);
                Host.Step();
                Host.Touch(inside, TouchPhase.Moved);
                Host.Step();
                // Moving inside the draw area starts exactly one loop, named after its sound;
                // Assert.Single returns that one entry.
                Assert.Equal(loop.ToString(), Assert.Single(SoundController.instance.loopingSounds).identifier);
                Host.Touch(outside, TouchPhase.Moved);
                Host.Step();
                // Moving the finger outside the area stops the loop while the touch is still down.
                Assert.Empty(SoundController.instance.loopingSounds);
                Host.Touch(outside, TouchPhase.Ended);
                Host.Step();
                Host.Tap(UIRaycast.ScreenCenter(c.btnEraser));
            }
            Assert.True(c.goEraser.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DoneSavesThePictureAndTheRoomHangsIt()
        {
            ColoringController c = OpenColoring();
            Host.Tap(UIRaycast.ScreenCenter(c.pictureButtons[1]));
            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find("Done").transform));
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 1, 3f));
            Host.Run(0.5f);

            string path = Path.Combine(Application.persistentDataPath, "Picture1.png");
            Assert.True(File.Exists(path));
            Png png = Png.Open(File.ReadAllBytes(path));
            Assert.Equal(400, png.Width);
            // The saved picture is 400 by 300 pixels, and the room's painting uses a texture of
            // the same width.
            Assert.Equal(300, png.Height);
            Painting painting = World.instance.paintings[1];
            Assert.True(painting != null);
            Assert.Equal(400, painting.rend.material.mainTexture.width);
            // Unity's null check shows slot 0 has no painting because only picture 1 was finished.
            Assert.True(World.instance.paintings[0] == null);
            Assert.Equal(painting.transform.position.x, World.instance.gameCamera.transform.position.x);
            // The room centres its camera on the new painting and then resets newPainting to -1.
            Assert.Equal(-1, World.newPainting);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheColoringSceneHasItsOwnSoundtrack()
        {
            OpenColoring();
            Assert.Equal("drawing", MusicController.instance.sourceMusic.clip.name);
            Assert.True(MusicController.instance.sourceMusic.isPlaying);
        }
    }
}
