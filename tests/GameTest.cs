using System;
using System.IO;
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
    }
}
