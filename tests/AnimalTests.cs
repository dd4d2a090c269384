/*
 * Plays the game's animal behaviour end to end through Host. Each test loads a room or scene,
 * drives it with synthetic touches, single frame steps and timed runs, then checks animal states,
 * SavedData keys and the trash and gifts that appear. Host.RunUntil steps frames until a condition
 * holds or its limit passes and reports which, so each wait that matters is wrapped in
 * Assert.True. RunUntilClock does the same against the wall clock. The static helpers turn screen
 * points into gestures, and every test except the weighted pick test ends by asserting that
 * Host.Exceptions is empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CalneNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AnimalTests : GameTest
    {
        // The finger takes an item from the bar and follows the animal's middle for half a second, then lets go.
        static void DragItemOnto(Component item, Component target, float up = 0.75f)
        {
            // The gesture starts at the item's screen centre. One Step after Began lets the press
            // register before any movement arrives.
            Vector2 from = UnityEngine.UI.UIRaycast.ScreenCenter(item);
            Host.Touch(from, TouchPhase.Began);
            Host.Step();
            // i runs from 1 to 30, so the factor goes 1/30, 2/30 … 1 and the last Moved lands
            // exactly on the target. The target point is recomputed every step, so the finger
            // keeps up with an animal that moves meanwhile.
            for (int i = 1; i <= 30; i++)
            {
                // The aim point is up units above the transform: 0.75 by default, and 0.3 when a
                // baby is fed. At i = 15 the touch is halfway between the item and that point.
                Host.Touch(Vector2.Lerp(from, ScreenPoint(target.transform.position + Vector3.up * up), i / 30f), TouchPhase.Moved);
                Host.Step();
            }
            Host.Touch(ScreenPoint(target.transform.position + Vector3.up * up), TouchPhase.Ended);
            Host.Step();
        }

        // The finger takes the item up and lets go; on its way back the item is grabbed and let go
        // again, and it still lands where it started.
        static void ThrowAndCatch(ItemBehaviour item)
        {
            // The start position is captured before any touch, so the final assert compares
            // against where the item was resting.
            Vector3 home = item.transform.position;
            // The flick target is 300 screen units straight above the item's centre.
            Vector2 up = UnityEngine.UI.UIRaycast.ScreenCenter(item) + new Vector2(0f, 300f);
            Host.Touch(UnityEngine.UI.UIRaycast.ScreenCenter(item), TouchPhase.Began);
            Host.Step();
            // Only one Moved frame comes between Began and Ended, so the whole drag is a single
            // quick flick.
            Host.Touch(up, TouchPhase.Moved);
            Host.Step();
            Host.Touch(up, TouchPhase.Ended);
            Host.Step();
            // After 0.2 seconds the item must already be in Returning, so the tap below grabs it
            // mid-flight.
            Host.Run(0.2f);
            Assert.Equal(ItemState.Returning, item.state);
            // The tap is aimed at the item's current centre, which is read again here because the
            // item has moved since the flick.
            Host.Tap(UnityEngine.UI.UIRaycast.ScreenCenter(item));
            Host.Run(1.5f);
            // Assert.Equal goes through Equals here, which compares each component exactly rather
            // than with the tolerance of ==. The item must therefore land precisely on its
            // starting point.
            Assert.Equal(home, item.transform.position);
        }

        // Enters the room for the first time; its tutorial egg hatches in these seconds.
        static BaseBabyBehaviour EnterWithEgg(float seconds)
        {
            // One Step lets the loaded scene run a frame before World.instance is read.
            Host.LoadScene(1);
            Host.Step();
            // The array is replaced before StartGame, so the first egg takes the given number of
            // seconds.
            World.instance.timersEggHatch = new[] { seconds };
            World.instance.StartGame();
            Host.Run(1f);
            // Assert.Single both requires exactly one baby and returns it.
            return Assert.Single(World.instance.babyAnimals);
        }

        // Frames run while the wall clock, which the game's timers read, goes on.
        static bool RunUntilClock(Func<bool> condition, double seconds)
        {
            // The deadline is in real time. A condition that is already true returns true without
            // stepping.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now >= end)
                {
                    return false;
                }
                Host.Step();
                // The 5 ms sleep lets the wall clock advance between frames, so an 8-second limit
                // allows at most about 1600 steps.
                Thread.Sleep(5);
            }
            return true;
        }

        static bool OnFloor(BaseAnimalBehaviour animal)
        {
            Vector3 p = animal.transform.position;
            // The animal counts as on the floor when its y is within 0.1 of World.GetYFromZ at its
            // own z. For example, if the floor height there were -2, a y of -1.95 passes and -1.85
            // fails.
            return Mathf.Abs(p.y - World.GetYFromZ(p.z)) < 0.1f;
        }

        // Weights 0, 2 and 3: the first is never picked, the second two times in five.
        [Fact]
        public void AWeightedAnimationIsPickedInProportionToItsWeight()
        {
            WeightedAnimList list = new WeightedAnimList();
            SpineAni[] anims = { new SpineAni("None", 0), new SpineAni("Two", 0), new SpineAni("Three", 0) };
            list.Add(anims[0], 0, true);
            list.Add(anims[1], 2, true);
            list.Add(anims[2], 3, true);
            int[] counts = new int[3];
            // The weights total 5, so 5000 picks expect 0, 2000 and 3000. The 1800–2200 window is
            // about ±5.8 standard deviations (sqrt(5000 × 0.4 × 0.6) ≈ 34.6), so a correct picker
            // practically never fails it.
            for (int i = 0; i < 5000; i++)
            {
                // If RandomAnim returned anything other than these three objects, IndexOf would
                // give -1 and the increment would throw.
                counts[Array.IndexOf(anims, list.RandomAnim())]++;
            }
            Assert.Equal(0, counts[0]);
            Assert.InRange(counts[1], 1800, 2200);
        }

        [Fact]
        public void AnAdultInTheRoomWalksAwayAndStaysOnTheFloor()
        {
            BaseAnimalBehaviour animal = Assert.Single(EnterRoom(false, (UnicornTypes.TallPinky, 2f, 0f)).animals);
            Assert.IsType<UnicornBehaviour>(animal);
            // Right after entering, the adult is in ShowAffection and its first-appearance key is
            // saved as 1.
            Assert.Equal(AnimalState.ShowAffection, animal.State);
            Assert.Equal(1, SavedData.GetInt("animalId 0_first_time_appear"));

            Vector3 spot = animal.transform.position;
            bool floor = true;
            Assert.True(Host.RunUntil(() =>
            {
                // The flag is folded in on every check, so a single frame off the floor during the
                // walk fails the test, not just a wrong final position.
                floor &= OnFloor(animal);
                return Vector3.Distance(animal.transform.position, spot) > 1f;
            }, 10f));
            // After three more seconds, both the history flag and the current position must hold.
            Host.Run(3f);
            Assert.True(floor && OnFloor(animal));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TwoAdultsThatMeetSideBySideTalkAndWalkOn()
        {
            // The second adult's machine gift came in an earlier session.
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            BaseAnimalBehaviour[] adults = EnterRoom(true, (UnicornTypes.SmallMint, -1f, 0f), (UnicornTypes.PegasieCurly, 1f, 0f)).animals.ToArray();
            BaseAnimalBehaviour a = adults[0], b = adults[1];

            // Whenever both walk, the second is set down just right of the first, touching it.
            float next = 0f;
            // next starts at 0, so the first frame with both animals walking moves b at once.
            // Later moves come every 0.5 seconds of Time.time; at 3.2 s, for example, the next
            // move waits until 3.7 s.
            Assert.True(Host.RunUntil(() =>
            {
                if (a.State == AnimalState.Walking && b.State == AnimalState.Walking && Time.time >= next)
                {
                    next = Time.time + 0.5f;
                    b.transform.position = a.transform.position + Vector3.right * 0.95f;
                }
                // The wait ends only when both animals are Talking in the same frame, within 30
                // seconds.
                return a.State == AnimalState.Talking && b.State == AnimalState.Talking;
            }, 30f));
            // Once the talk ends, each animal must be Walking or Waiting.
            Assert.True(Host.RunUntil(() => a.State != AnimalState.Talking && b.State != AnimalState.Talking, 25f));
            Assert.Contains(a.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Assert.Contains(b.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FourUnicornsTogetherJumpToAFormationDanceAndGoBack()
        {
            UnicornTypes[] types = { UnicornTypes.SmallStary, UnicornTypes.TallFluffy, UnicornTypes.TallOrange, UnicornTypes.PegasieSwirly };
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            // The second value of each tuple runs -4, -1, 2, 5 (i × 3 − 4), and the third is 0 for
            // all four.
            BaseAnimalBehaviour[] adults = EnterRoom(true, types.Select((t, i) => (t, i * 3f - 4f, 0f)).ToArray()).animals.ToArray();
            Host.Run(7f);

            // Once all four are free, they are set down close together.
            Assert.True(Host.RunUntil(() => adults.All(a => a.State == AnimalState.Walking || a.State == AnimalState.Waiting), 25f));
            Vector3[] spots = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                // The four spots form a 2 × 2 grid spaced 1.2 apart: i = 0 gives (0, 0), 1 gives
                // (1.2, 0), 2 gives (0, 1.2) and 3 gives (1.2, 1.2) in x and z. i % 2 and i / 2
                // are evaluated as ints before scaling, and y is taken from GetYFromZ so each spot
                // lies on the floor.
                spots[i] = new Vector3(i % 2 * 1.2f, World.GetYFromZ(i / 2 * 1.2f), i / 2 * 1.2f);
                adults[i].transform.position = spots[i];
            }
            Assert.True(Host.RunUntil(() => adults.All(a => a.State == AnimalState.Dancing), 5f));
            // Each animal must end more than 0.5 from its own spot. IndexOf finds that spot
            // because a is one of the same references held in adults.
            Assert.All(adults, a => Assert.True(Vector3.Distance(a.transform.position, spots[Array.IndexOf(adults, a)]) > 0.5f));
            Assert.True(Host.RunUntil(() => adults.All(a => a.State == AnimalState.Walking || a.State == AnimalState.Waiting), 8f));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnAdultWearsTheHatSavedForItsType()
        {
            string path = Path.Combine(Application.persistentDataPath, "HatTallWavy.png");
            // CreateDirectory does nothing when the folder exists, but it is needed otherwise
            // because WriteAllBytes does not create directories.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(path, new Texture2D(12, 8).EncodeToPNG());
            // The recipient is set to this type before entering, and the assert further down
            // expects it to be reset to -1 afterwards.
            World.recipientAnimal = (int)UnicornTypes.TallWavy;
            try
            {
                BaseAnimalBehaviour animal = Assert.Single(EnterRoom(false, (UnicornTypes.TallWavy, 0f, 0f)).animals);
                Assert.True(animal.hat.activeSelf);
                // The worn texture must be 12 × 8, which matches the PNG written above rather than
                // some default.
                Texture hat = animal.hat.GetComponentInChildren<MeshRenderer>().sharedMaterial.mainTexture;
                Assert.Equal(12, hat.width);
                Assert.Equal(8, hat.height);
                Assert.True(animal.receiveHatFX.activeSelf);
                Assert.Equal(-1, World.recipientAnimal);
                Assert.Empty(Host.Exceptions);
            }
            finally
            {
                // The file is deleted in finally, so it does not stay behind when an assertion
                // fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void APickedUpAdultFollowsTheFingerLandsAndWalksOrGoesIntoWhatItIsDroppedOn()
        {
            SavedData.SetInt("SortedItemUnlocked4", 1);
            BaseAnimalBehaviour animal = Assert.Single(EnterRoom(true, (UnicornTypes.SmallPeach, 0f, 0f)).animals);
            Vector3 air = new Vector3(3f, 2.5f, 0f);
            DragTo(animal, air, () =>
            {
                Assert.Equal(AnimalState.Dragging, animal.State);
                // Vector2.Distance converts both Vector3 values to Vector2 and drops z, so only x
                // and y are compared against (3, 2), which is 0.5 below the finger's point.
                Assert.True(Vector2.Distance(animal.transform.position, air + Vector3.down * 0.5f) < 0.5f);
            });
            Assert.Equal(AnimalState.GetBackUp, animal.State);
            // The velocity right after release may not exceed 12; the extra 0.001 absorbs float
            // rounding.
            Assert.True(animal.rb.velocity.magnitude <= 12.001f);
            Assert.True(Host.RunUntil(() => animal.State == AnimalState.Walking, 3f));
            Host.Run(1f);
            Assert.True(OnFloor(animal));
            // A touch that the system cancels lets the animal go as a lift does.
            Vector2 held = ScreenPoint(animal.transform.position + Vector3.up * 0.75f);
            Host.Touch(held, TouchPhase.Began);
            Host.Step();
            Assert.Equal(AnimalState.Dragging, animal.State);
            Host.Touch(held + new Vector2(0f, 100f), TouchPhase.Canceled);
            Host.Step();
            Assert.Equal(AnimalState.GetBackUp, animal.State);

            ToyBase tub = GameObject.Find("Bathtub").GetComponent<ToyBase>();
            // The result is not asserted; the wait only gives the animal up to 3 seconds to settle
            // before the next drag.
            Host.RunUntil(() => animal.State == AnimalState.Walking || animal.State == AnimalState.Waiting, 3f);
            DragTo(animal, tub.transform.position + Vector3.up);
            Assert.Equal(AnimalState.InToy, animal.State);
            // Assert.Same checks that the toy the animal entered is that very bathtub object.
            Assert.Same(tub, animal.toy);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnAdultSleepsInABedSeatAndLeavesItsCoinsWhileASecondIsRefused()
        {
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            BaseAnimalBehaviour[] adults = EnterRoom(true, (UnicornTypes.SmallRosy, -2f, -1f), (UnicornTypes.TallLocks, 2f, -1f)).animals.ToArray();
            BaseAnimalBehaviour a = adults[0], b = adults[1];
            // The drop point is 0.6 above the Bed object's position.
            Vector3 bed = GameObject.Find("Bed").transform.position + Vector3.up * 0.6f;

            DragTo(a, bed);
            Assert.True(Host.RunUntil(() => a.State == AnimalState.Sleeping, 2f));
            DragTo(b, bed);
            // With a already in the bed, b must not enter it and must walk within 3 seconds
            // instead.
            Assert.NotEqual(AnimalState.InBed, b.State);
            Assert.True(Host.RunUntil(() => b.State == AnimalState.Walking, 3f));

            // The sleep is timed on the wall clock, so this wait uses RunUntilClock with 8 real
            // seconds.
            Assert.True(RunUntilClock(() => a.State != AnimalState.Sleeping, 8));
            Assert.Contains(a.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Host.Run(1.5f);
            // Exactly one Coin trash may exist under gameParent, and the next assert requires it
            // to hold 5.
            TrashBehaviour coin = Assert.Single(World.instance.gameParent.GetComponentsInChildren<TrashBehaviour>(), t => t.trashData.type == (byte)TrashType.Coin);
            Assert.Equal(5, coin.trashData.amount);
            Assert.True(OnFloor(a));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AHungryAdultFedWithTheFoodBoxEatsAndWalksAndLeavesAPileAfterItsThirdMeal()
        {
            BaseAnimalBehaviour animal = Assert.Single(EnterRoom(true, (UnicornTypes.SmallPear, 0f, 0f)).animals);
            ItemBehaviour food = World.instance.uiFoodBox;
            // The hunger may take a long time to arrive, so the wait allows up to 200 seconds.
            Assert.True(Host.RunUntil(() => animal.State == AnimalState.WaitingForFood, 200f));
            Assert.True(animal.mindBubble.IsShowing());
            // Before any meal, the food box is flicked and caught to show it still returns home.
            ThrowAndCatch(food);

            Func<int> piles = () => World.instance.gameParent.GetComponentsInChildren<TrashBehaviour>().Count(t => t.trashData.type == (byte)TrashType.Pile);
            int before = 0;
            for (int meal = 1; meal <= 3; meal++)
            {
                // before is reset at the start of each meal, so after the loop it holds the pile
                // count before the third meal.
                before = piles();
                Assert.True(Host.RunUntil(() => animal.CanEat(), 20f));
                DragItemOnto(food, animal);
                Assert.Equal(AnimalState.Eating, animal.State);
                Assert.True(Host.RunUntil(() => animal.State != AnimalState.Eating, 3f));
                // Meals 1 and 2 end in Walking and meal 3 ends in Pooping.
                Assert.Equal(meal < 3 ? AnimalState.Walking : AnimalState.Pooping, animal.State);
                Host.Run(1.5f);
            }
            // If there were 0 piles before the third meal, exactly 1 must exist now.
            Assert.Equal(before + 1, piles());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnEggCountsDownOffersTheSpeedUpJumpsWhenDoneAndHatchesAfterItsTaps()
        {
            BaseBabyBehaviour egg = EnterWithEgg(10f);
            Assert.True(egg.timer.showing);
            // A 10-second egg shows a countdown ending in 00:10.
            Assert.EndsWith("00:10", egg.timer.timerText.text);
            Assert.True(SavedData.HasKey("Egg0") && SavedData.HasKey("EggStart0"));

            // Tapping the egg while it counts down opens the speed-up popup, which is closed and
            // given one Step to settle.
            Host.Tap(ScreenPoint(egg.transform.position));
            PopupController popup = World.instance.watchAdToSpeedupPopup;
            Assert.NotNull(popup);
            popup.Close();
            Host.Step();

            // The 11-second wall-clock limit leaves one second of margin over the 10-second hatch
            // timer.
            Assert.True(RunUntilClock(() => !egg.timer.showing, 11));
            Host.Run(0.5f);
            Assert.Equal("egg_click_1", egg.spine.AnimationState.GetCurrent(0).Animation.Name);
            // Each tap must find the egg still in Egg, and 0.6 seconds pass between taps. Only
            // after tapToHatchCount taps does it become a Newborn.
            for (int i = 0; i < egg.tapToHatchCount; i++)
            {
                Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
                Host.Tap(ScreenPoint(egg.transform.position));
                Host.Run(0.6f);
            }
            Assert.Equal(AnimalLifeTypes.Newborn, egg.animalData.lifeType);
            // The saved tap counter must equal the number of taps that were needed.
            Assert.Equal(egg.tapToHatchCount, SavedData.GetInt("tapToHatchCounter0"));
            Assert.Equal("Newborn", SavedData.GetString("babyType0"));
            Assert.Empty(Host.Exceptions);
        }

        // With 100 minutes left the speed-up takes 30% off, and its bar shows that much more done.
        [Fact]
        public void TheSpeedUpOfALongEggTimerShowsThirtyPercentOnItsBar()
        {
            // 6000 seconds is 100 minutes. The tap on the egg opens the popup whose speed-up is
            // read next.
            Host.Tap(ScreenPoint(EnterWithEgg(6000f).transform.position));
            SpeedUpTimer speedUp = World.instance.watchAdToSpeedupPopup.speedUp;
            Assert.InRange(speedUp.timer.maskedProgress.localPosition.x, -158f, -157f);
            Assert.InRange(speedUp.timerSpeedUp.maskedProgress.localPosition.x, -112f, -109f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ANewbornFedItsFeedCountGrowsIntoAnAdultWithATap()
        {
            // These keys are saved before entering, so the room is built with a SmallBlue newborn;
            // the two position-like values are stored as strings with two decimals.
            SavedData.SetInt("tutorialMode", 1);
            SavedData.SetInt("SmallBlue", (int)AnimalLifeTypes.Newborn);
            SavedData.SetString("SmallBluex", "0.00");
            SavedData.SetString("SmallBluez", "-3.00");
            EnterRoom(false);
            BaseBabyBehaviour baby = Assert.Single(World.instance.babyAnimals);
            // The cast throws InvalidCastException if the bar's bottle is not an ItemMilkBottle.
            ItemMilkBottle bottle = (ItemMilkBottle)World.instance.uiMilkBottle;

            for (int feed = 0; feed < baby.feedToGrowCount; feed++)
            {
                // Each feed waits until the baby is Hungry and the bottle is visible and idle in
                // state None.
                Assert.True(Host.RunUntil(() => baby.status == AnimalBabyStatus.Hungry && bottle.image.enabled && bottle.state == ItemState.None, 30f));
                Assert.True(baby.mindBubble.IsShowing());
                if (feed == 0)
                {
                    // Only the first feed starts with a flick and catch.
                    ThrowAndCatch(bottle);
                }
                // The drop aims 0.3 above the baby rather than the adult default of 0.75.
                DragItemOnto(bottle, baby, 0.3f);
                Assert.Equal(AnimalBabyStatus.Eat, baby.status);
            }
            // After the last feed, the bubble must show that the baby can grow up before it is
            // tapped.
            Assert.True(Host.RunUntil(() => baby.mindBubble.IsShowing() && baby.mindBubble.CanGrowUp(), 30f));
            Host.Tap(ScreenPoint(baby.transform.position));
            Host.Run(1f);

            BaseAnimalBehaviour adult = Assert.Single(World.instance.animals);
            Assert.Equal((int)UnicornTypes.SmallBlue, adult.animalData.type);
            Assert.Equal(AnimalLifeTypes.Adult, adult.animalData.lifeType);
            Assert.Empty(World.instance.babyAnimals);
            Assert.Equal((int)AnimalLifeTypes.Adult, SavedData.GetInt("SmallBlue"));
            Assert.Equal(1, SavedData.GetInt("GamesUnlocked"));
            // Two ItemLevel gifts must exist with their objects still present, plus exactly one
            // Coins gift, which must hold 15 coins.
            Assert.Equal(2, World.instance.listGifts.list.Count(g => g.type == (byte)GiftboxType.ItemLevel && g.go != null));
            GiftData coins = Assert.Single(World.instance.listGifts.list, g => g.type == (byte)GiftboxType.Coins);
            Assert.Equal(15, coins.coinAmount);
            Assert.Equal(1, SavedData.GetInt("FirstGiftCoins"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
