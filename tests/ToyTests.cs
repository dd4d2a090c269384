using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ToyTests : GameTest
    {
        static readonly UnicornTypes[] Types = { UnicornTypes.TallPinky, UnicornTypes.SmallMint };

        // Unlocks the toy at this place of ItemsDisplay, saves an adult at each x (z = 0), as a session
        // leaves them, and enters the room.
        static BaseAnimalBehaviour[] Enter(int toy, params float[] xs)
        {
            SavedData.SetInt("SortedItemUnlocked" + toy, 1);
            for (int i = 0; i < xs.Length; i++)
            {
                string key = Types[i].ToString();
                SavedData.SetInt(key, (int)AnimalLifeTypes.Adult);
                SavedData.SetInt(key + "Number", i);
                SavedData.SetString(key + "x", xs[i].ToString("0.00"));
                SavedData.SetString(key + "z", "0.00");
                SavedData.SetInt("animalId " + i + "_first_time_appear", 1);
            }
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            return World.instance.animals.ToArray();
        }

        static Vector2 Screen(Vector3 world)
        {
            return World.instance.gameCamera.WorldToScreenPoint(world);
        }

        // The player lets go of a dragged animal over this point.
        static void Drop(BaseAnimalBehaviour animal, Vector3 at)
        {
            World.OnAnimalRelease(animal, new DorvaraTouch(Screen(at), World.instance.gameCamera));
        }

        static void Drop(BaseAnimalBehaviour animal, ToyBase toy)
        {
            Drop(animal, toy.hoverFeedback.transform.position);
            Assert.Equal(ToyState.Equipping, toy.state);
            Assert.Equal(AnimalState.InToy, animal.State);
        }

        static void Tap(Vector3 at)
        {
            Host.Tap(Screen(at));
        }

        static int Played(string clip)
        {
            return SoundController.instance.source.oneShots.Count(c => c.name.StartsWith(clip));
        }

        // The animal leaves the toy walking, and waits before it takes a toy of that type again.
        static void ComesOutWalking(BaseAnimalBehaviour animal, Component toy, float seconds = 20f)
        {
            Assert.True(Host.RunUntil(() => animal.State != AnimalState.InToy, seconds));
            Assert.Equal(AnimalState.Walking, animal.State);
            Assert.Same(toy.gameObject, animal.coolDownTimer.timerObject);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DrumsTheAnimalJumpsFromDrumToDrumAndTapsAddJumps()
        {
            BaseAnimalBehaviour animal = Enter(6, 6.5f)[0];
            ToyDrums drums = Find<ToyDrums>("Drums");
            Drop(animal, drums);
            Assert.True(Host.RunUntil(() => drums.state == ToyState.Equipped, 5f));
            Assert.InRange(drums.jumpSequence.Count, drums.minJumps, drums.maxJumps - 1);

            for (int i = 0; i < drums.maxJumps; i++)
            {
                Tap(drums.hoverFeedback.transform.position);
            }
            Assert.Equal(drums.maxJumps, drums.jumpSequence.Count);
            ComesOutWalking(animal, drums);
            Assert.Equal(drums.maxJumps, Played("drum"));
        }
    }
}
