/*
 * Tests the breeding machine, its hint and chart popups, and the demasking machine in the room.
 * EnterRoom with a list of types saves the machine as unlocked and placed, saves those adults
 * spaced along the floor and enters through the base helper. Adult finds the one animal of a type,
 * and Drop drags it onto a pod's snap point. Tests place parents, call BeginMatching, then check
 * the machine result, saved flags, eggs, hint sprites, chart colours and the demasking pod.
 */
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
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            SavedData.SetInt("MatchingMachine", 1);
            SavedData.SetString("MatchingMachinex", "6.00");
            // Adult i is placed at x = i * 3 - 1, z 0: the first at -1, the second at 2, a third
            // at 5, clear of the machine at x 6.
            return EnterRoom(true, adults.Select((t, i) => (t, i * 3f - 1f, 0f)).ToArray());
        }

        static BaseAnimalBehaviour Adult(World world, UnicornTypes type)
        {
            // Single throws if no animal or more than one has the type, so each type may be saved
            // only once.
            return world.animals.Single(a => a.animalData.type == (int)type);
        }

        // The player picks the animal up, drags it over this spot and lets go.
        static void Drop(BaseAnimalBehaviour animal, Transform spot)
        {
            // The drag is split into 10 moves before release.
            DragTo(animal, spot.position, moves: 10);
        }

        // A second adult brings the machine's gift; a tap on its middle places the machine where it stood.
        [Fact]
        public void TheMachineGiftOpensWithATapOnItsCentre()
        {
            // No machine is saved here; two adults alone must produce the single MatchingMachine
            // gift.
            World world = EnterRoom(true, (UnicornTypes.SmallBlue, 2f, 0f), (UnicornTypes.SmallPinky, 4f, 0f));
            Giftbox gift = Assert.Single(world.gameParent.GetComponentsInChildren<Giftbox>(), g => g.type == GiftboxType.MatchingMachine);
            Vector3 at = gift.transform.position;
            Host.Tap(ScreenPoint(at));
            // Uses != null rather than Assert.NotNull because Unity's overloaded equality also
            // reports destroyed objects as null.
            Assert.True(world.machine != null);
            Assert.Equal(at.x, world.machine.transform.position.x);
            Assert.Equal(1, SavedData.GetInt("MatchingMachine"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheTwoParentsOfACombinationGiveAnEggOfItsResult()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            Machine machine = world.machine;
            Drop(Adult(world, UnicornTypes.SmallBlue), machine.pod1Snap);
            Drop(Adult(world, UnicornTypes.SmallPinky), machine.pod2Snap);
            // A parent dropped on a snap point goes into the InPod state.
            Assert.Equal(AnimalState.InPod, Adult(world, UnicornTypes.SmallBlue).State);
            // The result is known as soon as both pods are filled, before matching starts.
            Assert.Equal(MachineResults.Correct, machine.result);

            machine.BeginMatching();
            // "MatchingMachineActive" is 1 while the machine works and 0 once the egg exists, and
            // "MatchingCount" records one finished match.
            Assert.Equal(1, SavedData.GetInt("MatchingMachineActive"));
            Assert.True(Host.RunUntil(() => Eggs(world, UnicornTypes.SmallRainbow) == 1, 3f));
            Assert.Equal(0, SavedData.GetInt("MatchingMachineActive"));
            Assert.Equal(1, SavedData.GetInt("MatchingCount"));
            // Four more seconds let the machine release the parents, so the first one is no longer
            // InPod.
            Host.Run(4f);
            Assert.NotEqual(AnimalState.InPod, Adult(world, UnicornTypes.SmallBlue).State);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AWrongPairShowsWrongAndTheHint()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallMint);
            Machine machine = world.machine;
            Drop(Adult(world, UnicornTypes.SmallBlue), machine.pod1Snap);
            Drop(Adult(world, UnicornTypes.SmallMint), machine.pod2Snap);
            Assert.Equal(MachineResults.Wrong, machine.result);
            machine.BeginMatching();
            // After 3 seconds a wrong pair has stopped the machine with no egg, and the hint popup
            // is active.
            Host.Run(3f);
            Assert.False(machine.working);
            Assert.Equal(0, Eggs(world, UnicornTypes.SmallRainbow));
            Assert.Equal(PopupState.Active, machine.matchingHint.state);
            // The hint's result image is the SmallRainbow adult sprite.
            Assert.Equal("adult_SmallRainbow", machine.matchingHint.hintObject.result.sprite.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AMachineLeftWorkingFinishesAfterARestart()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            Drop(Adult(world, UnicornTypes.SmallBlue), world.machine.pod1Snap);
            Drop(Adult(world, UnicornTypes.SmallPinky), world.machine.pod2Snap);
            world.machine.BeginMatching();
            // One step lets BeginMatching save its working flag before Back leaves the room.
            Host.Step();
            world.Back();
            // Waits for the reloaded World to show its menu outside the game.
            Assert.True(Host.RunUntil(() => World.instance != null && World.instance.uiMenu.activeSelf && !World.inGame, 3f));
            // The working flag survives leaving the room.
            Assert.Equal(1, SavedData.GetInt("MatchingMachineActive"));

            World.instance.StartGame();
            // On StartGame the machine must resume working within 2 seconds and then hatch the
            // pending egg.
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
            // Twelve seconds with no input are enough for the hint to open by itself as a Hint
            // popup.
            Host.Run(12f);
            Assert.Equal(PopupState.Active, hint.state);
            Assert.Equal(PopupType.Hint, hint.popupType);
            Assert.Equal("adult_SmallRainbow", hint.hintObject.result.sprite.name);
            // The hint pairs SmallPinky with the SmallRainbow result.
            Assert.Equal("adult_SmallPinky", hint.hintObject.animal2.sprite.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheChartDimsTheSkinsThatAreNotAdults()
        {
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            PopupMatchingScheme chart = world.machineSchemePopup;
            Assert.False(chart.gameObject.activeSelf);
            // The chart is opened with its ChartButton, found by name under uiNoDecorate.
            Tap(world.uiNoDecorate.transform.Find("ChartButton"));
            Host.Run(1f);
            Assert.True(chart.gameObject.activeSelf);
            DisplayMatchingSchemeListItem first = chart.items[0];
            // In the first row both parents are adults and stay white, while the result is not an
            // adult and is drawn at half alpha.
            Assert.Equal(Color.white, first.spineObject1.color);
            Assert.Equal(Color.white, first.spineObject2.color);
            Assert.Equal(0.5f, first.spineResult.color.a);
            Assert.Equal(UnicornTypes.SmallRainbow.ToString(), first.spineResult.Skeleton.SkinName);
            // The second row's first animal is also dimmed to half alpha.
            Assert.Equal(0.5f, chart.items[1].spineObject1.color.a);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheDemaskingMachineTakesTheHatOffAndDropsACoin()
        {
            // A 2x2 PNG saved as "HatSmallBlue.png" in persistent data makes the SmallBlue adult
            // enter the room wearing a hat.
            string hat = Path.Combine(Application.persistentDataPath, "HatSmallBlue.png");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(hat, new Texture2D(2, 2).EncodeToPNG());
            World world = EnterRoom(UnicornTypes.SmallBlue);
            BaseAnimalBehaviour animal = Adult(world, UnicornTypes.SmallBlue);
            Assert.True(animal.hat.activeSelf);

            Drop(animal, world.demaskingMachine.podSnap);
            Assert.Equal(AnimalState.InPod, animal.State);
            // After 3.1 seconds in the pod the hat file is deleted and the hat hidden.
            Host.Run(3.1f);
            Assert.False(File.Exists(hat));
            Assert.False(animal.hat.activeSelf);
            // The pod must empty within 5 seconds, leaving one coin on the floor and one coin
            // entry in the saved TrashList.
            Assert.True(Host.RunUntil(() => !world.demaskingMachine.IsPodOcupied(), 5f));
            Assert.Single(world.gameParent.GetComponentsInChildren<TrashBehaviour>(), t => t.trashData.type == (byte)TrashType.Coin);
            Assert.Single(JsonUtility.FromJson<TrashList>(SavedData.GetJSON("TrashList")).list, t => t.type == (byte)TrashType.Coin);
            Assert.Empty(Host.Exceptions);
        }
    }
}
