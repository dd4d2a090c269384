/*
 * Drives the room scene through the test host and checks the music and sound controllers. The
 * music fact follows the intro, a switch to the room's own track, that track's stop and the
 * intro's return, with volumes sampled during and after each change. The sound fact plays a
 * one-shot, a looping source stopped by its identifier, and a timed source placed at a given x.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AudioTests : GameTest
    {
        [Fact]
        public void MusicStartsWithTheIntroAndFadesBetweenTracks()
        {
            Host.LoadScene(1);
            Host.Run(3f);
            MusicController music = MusicController.instance;
            Assert.Equal("intro", music.sourceMusic.clip.name);
            Assert.True(music.sourceMusic.isPlaying);
            // Precision 3 rounds both values to three decimals, so float noise in the volume does
            // not fail the check.
            Assert.Equal(0.6f, music.sourceMusic.volume, 3);

            music.ActivateMainTrack();
            Host.Run(0.3f);
            // Sampled 0.3 s into the switch, a volume inside 0.1 to 0.5 is below the intro's 0.6
            // but not silent, which shows a fade rather than a cut.
            Assert.InRange(music.sourceMusic.volume, 0.1f, 0.5f);
            Host.Run(1.5f);
            Assert.Null(music.sourceMusic.clip);
            AudioSource room = GameObject.Find("roomMusic").GetComponent<AudioSource>();
            Assert.True(room.isPlaying);
            Assert.Equal(0.5f, room.volume, 3);

            music.DisableMainTrack();
            Host.Run(1.5f);
            Assert.False(room.isPlaying);

            music.ActivateIntroMusic();
            Host.Run(1f);
            Assert.Equal("intro", music.sourceMusic.clip.name);
            Assert.True(music.sourceMusic.isPlaying);
        }

        [Fact]
        public void SoundsPlayOnceOrLoopUntilStopped()
        {
            Host.LoadScene(1);
            Host.Step();
            SoundController sound = SoundController.instance;
            sound.PlaySound(Sounds.ButtonClick);
            Assert.Equal("ButtonClick0", sound.source.oneShots[sound.source.oneShots.Count - 1].name);

            AudioSource loop = sound.PlayLoopSound(Sounds.Bathtub);
            Host.Run(3f);
            Assert.True(loop.isPlaying);
            Assert.Equal("Bathtub0", loop.clip.name);

            sound.StopLoopSound(Sounds.Bathtub);
            Host.Step();
            // Unity's overloaded == reports a destroyed object as null, so this shows the looping
            // source was destroyed, not merely stopped.
            Assert.True(loop == null);

            AudioSource spatial = sound.PlaySound(Sounds.Bathtub, 1, true, 2f);
            Assert.Equal(2f, spatial.transform.position.x);
            Host.Run(1.5f);
            // The same Unity null check shows the positioned source destroyed itself within 1.5 s
            // without any stop call.
            Assert.True(spatial == null);
        }
    }
}
