using System.IO;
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

        [Fact]
        public void TwoAdultsThatMeetSideBySideTalkAndWalkOn()
        {
            SavedData.SetInt("animalId 0_first_time_appear", 1);
            SavedData.SetInt("animalId 1_first_time_appear", 1);
            // The second adult's machine gift came in an earlier session.
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            BaseAnimalBehaviour[] adults = EnterWithAdults((UnicornTypes.SmallMint, -1f, 0f), (UnicornTypes.PegasieCurly, 1f, 0f));
            BaseAnimalBehaviour a = adults[0], b = adults[1];

            // Whenever both walk, the second is set down just right of the first, touching it.
            float next = 0f;
            Assert.True(Host.RunUntil(() =>
            {
                if (a.State == AnimalState.Walking && b.State == AnimalState.Walking && Time.time >= next)
                {
                    next = Time.time + 0.5f;
                    b.transform.position = a.transform.position + Vector3.right * 0.95f;
                }
                return a.State == AnimalState.Talking && b.State == AnimalState.Talking;
            }, 30f));
            Assert.True(Host.RunUntil(() => a.State != AnimalState.Talking && b.State != AnimalState.Talking, 25f));
            Assert.Contains(a.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Assert.Contains(b.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnAdultWearsTheHatSavedForItsType()
        {
            string path = Path.Combine(Application.persistentDataPath, "HatTallWavy.png");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(path, new Texture2D(12, 8).EncodeToPNG());
            World.recipientAnimal = (int)UnicornTypes.TallWavy;
            try
            {
                BaseAnimalBehaviour animal = Assert.Single(EnterWithAdults((UnicornTypes.TallWavy, 0f, 0f)));
                Assert.True(animal.hat.activeSelf);
                Texture hat = animal.hat.GetComponentInChildren<MeshRenderer>().sharedMaterial.mainTexture;
                Assert.Equal(12, hat.width);
                Assert.Equal(8, hat.height);
                Assert.True(animal.receiveHatFX.activeSelf);
                Assert.Equal(-1, World.recipientAnimal);
                Assert.Empty(Host.Exceptions);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
