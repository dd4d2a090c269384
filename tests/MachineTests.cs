using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MachineTests : GameTest
    {
        // Saves adults of these types (met before) and the breeding machine placed at x 6, as a
        // session leaves them, and enters the room.
        static World EnterRoom(params UnicornTypes[] adults)
        {
            for (int i = 0; i < adults.Length; i++)
            {
                SavedData.SetInt(adults[i].ToString(), (int)AnimalLifeTypes.Adult);
                SavedData.SetInt(adults[i] + "Number", i);
                SavedData.SetString(adults[i] + "x", (i * 3f - 1f).ToString("0.00"));
                SavedData.SetInt("animalId " + i + "_first_time_appear", 1);
            }
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            SavedData.SetInt("MatchingMachine", 1);
            SavedData.SetString("MatchingMachinex", "6.00");
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            return World.instance;
        }

        static BaseAnimalBehaviour Adult(World world, UnicornTypes type)
        {
            return world.animals.Single(a => a.animalData.type == (int)type);
        }

        // The player picks the animal up, drags it over this spot and lets go.
        static void Drop(World world, BaseAnimalBehaviour animal, Transform spot)
        {
            Vector2 from = world.gameCamera.WorldToScreenPoint(animal.transform.position + Vector3.up * 0.75f);
            Vector2 to = world.gameCamera.WorldToScreenPoint(spot.position);
            Host.Touch(from, TouchPhase.Began);
            Host.Step();
            for (int i = 1; i <= 10; i++)
            {
                Host.Touch(Vector2.Lerp(from, to, i / 10f), TouchPhase.Moved);
                Host.Step();
            }
            Host.Touch(to, TouchPhase.Ended);
            Host.Step();
        }

        static void Tap(Component c)
        {
            Host.Tap(UnityEngine.UI.UIRaycast.ScreenCenter(c));
        }

        static int Eggs(World world, UnicornTypes type)
        {
            return world.babyAnimals.Count(b => b.animalData.type == (int)type && b.animalData.lifeType == AnimalLifeTypes.Egg);
        }

        [Fact]
        public void TheTwoParentsOfACombinationGiveAnEggOfItsResult()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            Machine machine = world.machine;
            Drop(world, Adult(world, UnicornTypes.SmallBlue), machine.pod1Snap);
            Drop(world, Adult(world, UnicornTypes.SmallPinky), machine.pod2Snap);
            Assert.Equal(AnimalState.InPod, Adult(world, UnicornTypes.SmallBlue).State);
            Assert.Equal(MachineResults.Correct, machine.result);

            machine.BeginMatching();
            Assert.Equal(1, SavedData.GetInt("MatchingMachineActive"));
            Assert.True(Host.RunUntil(() => Eggs(world, UnicornTypes.SmallRainbow) == 1, 3f));
            Assert.Equal(0, SavedData.GetInt("MatchingMachineActive"));
            Assert.Equal(1, SavedData.GetInt("MatchingCount"));
            Host.Run(4f);
            Assert.NotEqual(AnimalState.InPod, Adult(world, UnicornTypes.SmallBlue).State);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AWrongPairShowsWrongAndTheHint()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallMint);
            Machine machine = world.machine;
            Drop(world, Adult(world, UnicornTypes.SmallBlue), machine.pod1Snap);
            Drop(world, Adult(world, UnicornTypes.SmallMint), machine.pod2Snap);
            Assert.Equal(MachineResults.Wrong, machine.result);
            machine.BeginMatching();
            Host.Run(3f);
            Assert.False(machine.working);
            Assert.Equal(0, Eggs(world, UnicornTypes.SmallRainbow));
            Assert.Equal(PopupState.Active, machine.matchingHint.state);
            Assert.Equal("adult_SmallRainbow", machine.matchingHint.hintObject.result.sprite.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AMachineLeftWorkingFinishesAfterARestart()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            Drop(world, Adult(world, UnicornTypes.SmallBlue), world.machine.pod1Snap);
            Drop(world, Adult(world, UnicornTypes.SmallPinky), world.machine.pod2Snap);
            world.machine.BeginMatching();
            Host.Step();
            world.Back();
            Assert.True(Host.RunUntil(() => World.instance != null && World.instance.uiMenu.activeSelf && !World.inGame, 3f));
            Assert.Equal(1, SavedData.GetInt("MatchingMachineActive"));

            World.instance.StartGame();
            Assert.True(Host.RunUntil(() => World.instance.machine != null && World.instance.machine.working, 2f));
            Assert.True(Host.RunUntil(() => Eggs(World.instance, UnicornTypes.SmallRainbow) == 1, 4f));
            Assert.Equal(0, SavedData.GetInt("MatchingMachineActive"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BothParentsAsAdultsShowTheHintWithTheirResult()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            PopupMatchingHint hint = world.machine.matchingHint;
            Host.Run(12f);
            Assert.Equal(PopupState.Active, hint.state);
            Assert.Equal(PopupType.Hint, hint.popupType);
            Assert.Equal("adult_SmallRainbow", hint.hintObject.result.sprite.name);
            Assert.Equal("adult_SmallPinky", hint.hintObject.animal2.sprite.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheChartDimsTheSkinsThatAreNotAdults()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            PopupMatchingScheme chart = world.machineSchemePopup;
            Assert.False(chart.gameObject.activeSelf);
            Tap(world.uiNoDecorate.transform.Find("ChartButton"));
            Host.Run(1f);
            Assert.True(chart.gameObject.activeSelf);
            DisplayMatchingSchemeListItem first = chart.items[0];
            Assert.Equal(Color.white, first.spineObject1.color);
            Assert.Equal(Color.white, first.spineObject2.color);
            Assert.Equal(0.5f, first.spineResult.color.a);
            Assert.Equal(UnicornTypes.SmallRainbow.ToString(), first.spineResult.Skeleton.SkinName);
            Assert.Equal(0.5f, chart.items[1].spineObject1.color.a);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheDemaskingMachineTakesTheHatOffAndDropsACoin()
        {
            string hat = Path.Combine(Application.persistentDataPath, "HatSmallBlue.png");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(hat, new Texture2D(2, 2).EncodeToPNG());
            World world = EnterRoom(UnicornTypes.SmallBlue);
            BaseAnimalBehaviour animal = Adult(world, UnicornTypes.SmallBlue);
            Assert.True(animal.hat.activeSelf);

            Drop(world, animal, world.demaskingMachine.podSnap);
            Assert.Equal(AnimalState.InPod, animal.State);
            Host.Run(3.1f);
            Assert.False(File.Exists(hat));
            Assert.False(animal.hat.activeSelf);
            Assert.True(Host.RunUntil(() => !world.demaskingMachine.IsPodOcupied(), 5f));
            Assert.Single(world.gameParent.GetComponentsInChildren<TrashBehaviour>(), t => t.trashData.type == (byte)TrashType.Coin);
            Assert.Single(JsonUtility.FromJson<TrashList>(SavedData.GetJSON("TrashList")).list, t => t.type == (byte)TrashType.Coin);
            Assert.Empty(Host.Exceptions);
        }
    }
}
