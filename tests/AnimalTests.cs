using CalneNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AnimalTests : GameTest
    {
        // Saves an adult of this type at (x, z), as a session leaves it, and enters the room.
        static BaseAnimalBehaviour[] EnterWithAdults(params (UnicornTypes type, float x, float z)[] adults)
        {
            for (int i = 0; i < adults.Length; i++)
            {
                string key = adults[i].type.ToString();
                SavedData.SetInt(key, (int)AnimalLifeTypes.Adult);
                SavedData.SetInt(key + "Number", i);
                SavedData.SetString(key + "x", adults[i].x.ToString("0.00"));
                SavedData.SetString(key + "z", adults[i].z.ToString("0.00"));
            }
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            return World.instance.animals.ToArray();
        }

        static bool OnFloor(BaseAnimalBehaviour animal)
        {
            Vector3 p = animal.transform.position;
            return Mathf.Abs(p.y - World.GetYFromZ(p.z)) < 0.1f;
        }

        [Fact]
        public void AnAdultInTheRoomWalksAwayAndStaysOnTheFloor()
        {
            BaseAnimalBehaviour animal = Assert.Single(EnterWithAdults((UnicornTypes.TallPinky, 2f, 0f)));
            Assert.IsType<UnicornBehaviour>(animal);
            Assert.Equal(AnimalState.ShowAffection, animal.State);
            Assert.Equal(1, SavedData.GetInt("animalId 0_first_time_appear"));

            Vector3 spot = animal.transform.position;
            bool floor = true;
            Assert.True(Host.RunUntil(() =>
            {
                floor &= OnFloor(animal);
                return Vector3.Distance(animal.transform.position, spot) > 1f;
            }, 10f));
            Host.Run(3f);
            Assert.True(floor && OnFloor(animal));
            Assert.Empty(Host.Exceptions);
        }
    }
}
