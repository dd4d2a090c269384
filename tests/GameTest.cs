using System;
using System.IO;
using System.Linq;
using CalneNor;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from a fresh host: no objects, no saved data, statics at their first values, and
    // a fixed random seed, so that a run repeats.
    public abstract class GameTest
    {
        protected GameTest()
        {
            GameScenes.Setup();
            Host.PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "GameTests");
            Host.Reset();
            UnityEngine.Random.InitState(0);
        }

        protected static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        // Saves adults of these types at (x, z), as a session leaves them; met: each has shown
        // itself before.
        protected static void SaveAdults(bool met, params (UnicornTypes type, float x, float z)[] adults)
        {
            for (int i = 0; i < adults.Length; i++)
            {
                string key = adults[i].type.ToString();
                SavedData.SetInt(key, (int)AnimalLifeTypes.Adult);
                SavedData.SetInt(key + "Number", i);
                SavedData.SetString(key + "x", adults[i].x.ToString("0.00"));
                SavedData.SetString(key + "z", adults[i].z.ToString("0.00"));
                if (met)
                {
                    SavedData.SetInt("animalId " + i + "_first_time_appear", 1);
                }
            }
        }

        // Saves these adults and enters the room.
        protected static World EnterRoom(bool met, params (UnicornTypes type, float x, float z)[] adults)
        {
            SaveAdults(met, adults);
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            return World.instance;
        }

        protected static Vector2 ScreenPoint(Vector3 world)
        {
            return World.instance.gameCamera.WorldToScreenPoint(world);
        }

        protected static void Tap(Component c)
        {
            Host.Tap(UnityEngine.UI.UIRaycast.ScreenCenter(c));
        }

        protected static int Eggs(World world, UnicornTypes type)
        {
            return world.babyAnimals.Count(b => b.animalData.type == (int)type && b.animalData.lifeType == AnimalLifeTypes.Egg);
        }

        // The finger goes down at one point, moves to the other in a frame and is lifted.
        protected static void Swipe(Vector2 from, Vector2 to)
        {
            Host.Touch(from, TouchPhase.Began);
            Host.Step();
            Host.Touch(to, TouchPhase.Moved);
            Host.Step();
            Host.Touch(to, TouchPhase.Ended);
            Host.Step();
        }

        // The finger goes down on the animal, moves to the point in these frames and is lifted.
        protected static void DragTo(BaseAnimalBehaviour animal, Vector3 world, Action whileHeld = null, int moves = 30)
        {
            Vector2 from = ScreenPoint(animal.transform.position + Vector3.up * 0.75f);
            Host.Touch(from, TouchPhase.Began);
            Host.Step();
            for (int i = 1; i <= moves; i++)
            {
                Host.Touch(Vector2.Lerp(from, ScreenPoint(world), i / (float)moves), TouchPhase.Moved);
                Host.Step();
            }
            whileHeld?.Invoke();
            Host.Touch(ScreenPoint(world), TouchPhase.Ended);
            Host.Step();
        }
    }
}
