/*
 * Drives the room's toys through simulated touches and frames, each test on the fresh host that
 * GameTest's constructor sets up. A test unlocks one toy, saves one or two adults and enters the
 * room through Enter, then looks the toy up by name, since the scene is loaded only inside Enter.
 * Drop, Tap, LookAt and the GameTest gestures feed touches to Host, and Host.Run and Host.RunUntil
 * advance frames while the test watches positions, states, sounds and animations. Most tests end
 * with ComesOutWalking, which also asserts that the host recorded no exception.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ToyTests : GameTest
    {
        /// <summary>
        /// Enter gives the i-th x the i-th of these types, so it takes at most two adults; a third
        /// x would index past the array.
        /// </summary>
        static readonly UnicornTypes[] Types = { UnicornTypes.TallPinky, UnicornTypes.SmallMint };

        // Unlocks the toy at this place of ItemsDisplay, saves an adult at each x (z = 0), as a session
        // leaves them, and enters the room.
        static BaseAnimalBehaviour[] Enter(int toy, params float[] xs)
        {
            // The number is the toy's place among ItemsDisplay's sorted objects: the ball pit test
            // unlocks 2 and then reads sortedObjects[2].
            SavedData.SetInt("SortedItemUnlocked" + toy, 1);
            // The breeding machine's gift for a second adult was given.
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            // Each x becomes a (type, x, 0) tuple; met is true, so every adult is saved as having
            // shown itself before. An empty xs saves no adult, as the wall test uses.
            EnterRoom(true, xs.Select((x, i) => (Types[i], x, 0f)).ToArray());
            // The animals come back in World's list order, which the tests index as animals[0] and
            // animals[1].
            return World.instance.animals.ToArray();
        }

        // The player drags the view with a finger on empty space to bring x to the middle, as far as
        // the walls let it.
        static void LookAt(float x)
        {
            // An orthographic camera shows 2 * orthographicSize world units across the screen
            // height, so one unit is Screen.height / (2 * orthographicSize) pixels.
            Camera cam = World.instance.gameCamera;
            // The finger starts at the horizontal centre, 5 pixels below the top edge.
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height - 5f);
            // The offset is the camera's distance to x in pixels, signed so the view follows the
            // finger. Example: height 600 and size 5 give 60 pixels a unit; camera at 0 and x =
            // 6.5 move the finger 390 pixels to the left.
            Vector2 to = from + new Vector2((cam.transform.position.x - x) * Screen.height / (cam.orthographicSize * 2f), 0f);
            Swipe(from, to);
        }

        // The player brings the toy into view, picks the animal up and lets it go over the toy.
        static void Drop(BaseAnimalBehaviour animal, ToyBase toy)
        {
            // The camera is moved first so that the toy's screen point lies on screen while the
            // animal is dragged to it.
            LookAt(toy.transform.position.x);
            // The animal is released over the toy's hover feedback, not its pivot, after 20 move
            // frames.
            DragTo(animal, toy.hoverFeedback.transform.position, moves: 20);
            // Both states are checked in the frame right after release, so the toy must take the
            // animal on the release itself.
            Assert.Equal(ToyState.Equipping, toy.state);
            Assert.Equal(AnimalState.InToy, animal.State);
        }

        /// <summary>
        /// Takes a world point and turns it into a screen point through the game camera; GameTest's
        /// Tap instead taps the centre of a UI component.
        /// </summary>
        static void Tap(Vector3 at)
        {
            Host.Tap(ScreenPoint(at));
        }

        static int Played(string clip)
        {
            // Counts one-shot clips by name prefix, so "drum" counts every clip whose name starts
            // with it, on the SoundController's source.
            return SoundController.instance.source.oneShots.Count(c => c.name.StartsWith(clip));
        }

        // The animal leaves the toy on its feet, walking (a walk that starts at rest may turn to
        // waiting in the same frame), and waits before it takes a toy of that type again.
        static void ComesOutWalking(BaseAnimalBehaviour animal, Component toy, float seconds = 20f)
        {
            // RunUntil's result says whether the animal left the toy within the time limit.
            Assert.True(Host.RunUntil(() => animal.State != AnimalState.InToy, seconds));
            Assert.Contains(animal.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Vector3 p = animal.transform.position;
            // On its feet means within 0.1 of the floor height that World gives for its z.
            Assert.True(Mathf.Abs(p.y - World.GetYFromZ(p.z)) < 0.1f);
            // The cooldown is bound to the object passed in; for Ferris wheel and seesaw seats
            // that is the seat, not the whole toy.
            Assert.Same(toy.gameObject, animal.coolDownTimer.timerObject);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DrumsTheAnimalJumpsFromDrumToDrumAndTapsAddJumps()
        {
            // Toy 6 is the drums; one adult is saved at x = 6.5.
            BaseAnimalBehaviour animal = Enter(6, 6.5f)[0];
            ToyDrums drums = Find<ToyDrums>("Drums");
            Drop(animal, drums);
            Assert.True(Host.RunUntil(() => drums.state == ToyState.Equipped, 5f));
            // InRange is inclusive, so the toy starts with at least minJumps and at most one fewer
            // than maxJumps, leaving room for a tap to add one.
            Assert.InRange(drums.jumpSequence.Count, drums.minJumps, drums.maxJumps - 1);

            // Tapping maxJumps times is more than the room left, so the count must stop at
            // maxJumps.
            for (int i = 0; i < drums.maxJumps; i++)
            {
                Tap(drums.hoverFeedback.transform.position);
            }
            Assert.Equal(drums.maxJumps, drums.jumpSequence.Count);
            ComesOutWalking(animal, drums);
            // One drum sound per jump: as many as the jumps made.
            Assert.Equal(drums.maxJumps, Played("drum"));
        }

        [Fact]
        public void PianoATapOnAKeyQueuesAJumpToItAndTheNoteLightsOnLanding()
        {
            BaseAnimalBehaviour animal = Enter(7, 9.5f)[0];
            ToyPiano piano = Find<ToyPiano>("Piano");
            Drop(animal, piano);
            Assert.True(Host.RunUntil(() => piano.state == ToyState.Equipped, 5f));

            // The fourth key; the checks below expect only its note and none of the three lower
            // ones.
            InstrumentNote key = piano.notes[3];
            Tap(key.transform.position);
            Assert.True(Host.RunUntil(() => key.isPlaying, 5f));
            Assert.True(Vector3.Distance(key.snapPoint.position, animal.transform.position) < 0.01f);
            Assert.Equal(1, Played("note3"));
            // The key's light is checked one frame after the landing, not in the landing frame
            // itself.
            Host.Step();
            Assert.True(key.keySprite.activeSelf);
            // The extra 0.1 seconds lets the key's play time run out before the light is checked
            // off.
            Host.Run(key.playTime + 0.1f);
            Assert.False(key.keySprite.activeSelf);
            Assert.Equal(0, Played("note0") + Played("note1") + Played("note2"));
            ComesOutWalking(animal, piano);
        }

        [Fact]
        public void JumpRopeTheAnimalJumpsInPlaceAndTheRopePlaysItsSounds()
        {
            BaseAnimalBehaviour animal = Enter(8, 12.5f)[0];
            ToyJumpRope rope = Find<ToyJumpRope>("JumpRope");
            Drop(animal, rope);
            Assert.True(Host.RunUntil(() => rope.state == ToyState.Equipped, 5f));

            // The snap point is read once, as the fixed spot the animal jumps from.
            Vector3 snap = rope.toySnapPosition.position;
            int jumps = 0;
            bool up = false;
            Assert.True(Host.RunUntil(() =>
            {
                Vector3 p = animal.transform.position;
                // A frame counts as in the air only while the rope is equipped and the animal is
                // more than 0.2 above the snap point.
                bool air = rope.state == ToyState.Equipped && p.y > snap.y + 0.2f;
                // While equipped, the animal never strays more than 0.01 from the snap point's x:
                // it jumps in place.
                Assert.True(rope.state != ToyState.Equipped || Mathf.Abs(p.x - snap.x) < 0.01f);
                // Only a rise from ground to air counts, so a jump spanning many frames counts
                // once.
                jumps += air && !up ? 1 : 0;
                up = air;
                // Stops as soon as the rope leaves Equipped, within 20 seconds.
                return rope.state != ToyState.Equipped;
            }, 20f));
            Assert.InRange(jumps, rope.minJumps, rope.maxJumps);
            Assert.True(Played("ropeUp") > 0 && Played("ropeDown") > 0);
            ComesOutWalking(animal, rope);
        }

        [Fact]
        public void BathtubTheAnimalBathesForItsAnimationAndTheParticlesFollowIt()
        {
            BaseAnimalBehaviour animal = Enter(4, -0.5f)[0];
            ToyBathtub tub = Find<ToyBathtub>("Bathtub");
            Drop(animal, tub);
            Assert.True(Host.RunUntil(() => tub.state == ToyState.Equipped, 5f));
            float start = Time.time;
            // The tub's Spine animation state; track 0 must be playing the active bath animation
            // once the tub is equipped.
            Spine.AnimationState art = tub.animList.skeleton.AnimationState;
            Assert.Equal("bathtub_active", art.GetCurrent(0).Animation.Name);

            // The bath's animation starts the shampoo, then the water, and stops them in that order.
            Assert.True(Host.RunUntil(() => tub.waterPivot.childCount > 0, 2f));
            ParticleSystem shampoo = tub.shampooPivot.GetChild(0).GetComponent<ParticleSystem>();
            ParticleSystem water = tub.waterPivot.GetChild(0).GetComponent<ParticleSystem>();
            Assert.True(shampoo.isPlaying && water.isPlaying);
            Assert.True(Host.RunUntil(() => !shampoo.isPlaying, 2f));
            Assert.True(water.isPlaying);
            Assert.True(Host.RunUntil(() => !water.isPlaying, 2f));

            ComesOutWalking(animal, tub);
            // From equip to the animal's leaving takes between 3 and 6 seconds of game time.
            Assert.InRange(Time.time - start, 3f, 6f);
            // One more frame, after which both pivots must hold no particle objects.
            Host.Step();
            Assert.Equal(0, tub.shampooPivot.childCount + tub.waterPivot.childCount);
        }

        [Fact]
        public void BubbleMachineTheBubbleRisesWithTheAnimalAndTapsPopIt()
        {
            BaseAnimalBehaviour animal = Enter(5, 3.5f)[0];
            ToyBubbleMachine machine = Find<ToyBubbleMachine>("BubbleMachine");
            Drop(animal, machine);
            Assert.True(Host.RunUntil(() => machine.state == ToyState.Equipped, 5f));
            float y = animal.transform.position.y;
            // The snap point holds the animal and exactly one other child, the bubble; Single
            // throws if there are more or none.
            Transform bubble = machine.toySnapPosition.Cast<Transform>().Single(t => t != animal.transform);
            Host.Run(0.8f);
            // For the first 0.8 seconds the animal stays at its height, to 3 decimal places.
            Assert.Equal(y, animal.transform.position.y, 3);

            // The player looks beside the coin bar's video box to tap the bubble.
            LookAt(machine.transform.position.x - 5f);
            Host.Run(1f);
            // After a second the bubble has grown to full scale and carried the animal more than
            // 0.5 up.
            Assert.Equal(1f, bubble.localScale.x, 2);
            Assert.True(animal.transform.position.y > y + 0.5f);
            for (int i = 0; i < machine.popCount; i++)
            {
                // Each tap hits just above the animal's feet, where the bubble now is.
                Tap(animal.transform.position + Vector3.up * 0.75f);
            }
            // After popCount taps the bubble is destroyed, which Unity-style equality reports as
            // null.
            Assert.True(bubble == null);
            Assert.Same(machine.gameObject, animal.coolDownTimer.timerObject);
            // The popped animal falls back and walks, on the floor again.
            Assert.True(Host.RunUntil(() => animal.State == AnimalState.Walking, 10f));
            Assert.True(Mathf.Abs(animal.transform.position.y - World.GetYFromZ(animal.transform.position.z)) < 0.1f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FerrisWheelSpinsWithEverySeatTakenTapsQueueOneMoreSpinEachAndAnEmptySeatStopsIt()
        {
            // Two adults, at x = 10 and x = 18, one for each seat.
            BaseAnimalBehaviour[] animals = Enter(9, 10f, 18f);
            ToyFerrisWheel wheel = Find<ToyFerrisWheel>("FerrisWheel");
            FerrisWheelSeatBase[] seats = wheel.GetComponentsInChildren<FerrisWheelSeatBase>();
            Spine.AnimationState art = wheel.animList.skeleton.AnimationState;
            int spins = 0;
            // Each completed wheel_spin raises spins, which counts across both rides.
            art.Complete += entry => spins += entry.Animation.Name == "wheel_spin" ? 1 : 0;
            // The beach music source is searched among inactive children too; its volume shows
            // whether the wheel is spinning.
            AudioSource beach = MusicController.instance.mainMusic.GetComponentsInChildren<AudioSource>(true).Single(a => a.name == "beachMusic");

            // With one seat taken the wheel stays idle; the second animal starts the spin.
            Drop(animals[0], seats[0]);
            Assert.True(Host.RunUntil(() => seats[0].HasAnimal, 5f));
            Assert.Equal("wheel_idle", art.GetCurrent(0).Animation.Name);
            Drop(animals[1], seats[1]);
            Assert.True(Host.RunUntil(() => seats[1].HasAnimal, 5f));
            Assert.Equal("wheel_spin", art.GetCurrent(0).Animation.Name);
            // While the wheel spins the beach music plays at 0.3; once the wheel stops it is back
            // at 0.5.
            Assert.Equal(0.3f, beach.volume);

            // A second tap while a spin is queued adds none; once it has played, a tap queues another.
            Vector3 hub = wheel.transform.Find("Hub").position;
            // The first tap queues one more spin after the current one; the second, made while
            // that is queued, adds none, so spins reaches 2.
            Tap(hub);
            Tap(hub);
            Assert.True(Host.RunUntil(() => spins == 2, 3f));
            // After the queued spin has played, a new tap adds a third within 1.5 seconds.
            Tap(hub);
            Host.Run(1.5f);
            Assert.Equal(3, spins);

            // A tap just before the ride ends: the seats empty during that spin and the wheel stops.
            Assert.True(Host.RunUntil(() => seats[0].equipedTimer > seats[0].timeInToy - 0.5f, 5f));
            Tap(hub);
            Assert.True(Host.RunUntil(() => !seats[0].HasAnimal, 5f));
            Assert.Equal("wheel_idle", art.GetCurrent(0).Animation.Name);
            Assert.Equal(0.5f, beach.volume);
            ComesOutWalking(animals[0], seats[0]);
            ComesOutWalking(animals[1], seats[1]);

            // On the next ride, once the animals' cooldown is over, a tap still adds a spin.
            Host.Run(animals[0].coolDownTimer.time);
            Drop(animals[0], seats[0]);
            Drop(animals[1], seats[1]);
            Assert.True(Host.RunUntil(() => seats[1].HasAnimal, 5f));
            Tap(hub);
            // Because spins counts across both rides, 5 includes the earlier ones.
            Assert.True(Host.RunUntil(() => spins == 5, 3f));
        }

        [Fact]
        public void SeesawWithBothSeatsTakenThrowsTheRisingAnimalThenTheOtherAndATapQueuesATrick()
        {
            // Two adults close together at x = 12.5 and 13.5.
            BaseAnimalBehaviour[] animals = Enter(10, 12.5f, 13.5f);
            ToySeesaw seesaw = Find<ToySeesaw>("Seesaw");
            Drop(animals[0], seesaw.seats[0]);
            Drop(animals[1], seesaw.seats[1]);
            Assert.True(Host.RunUntil(() => seesaw.seats.All(s => s.state == ToyState.Equipped), 5f));
            // A tap on the board queues the trick.
            Tap(seesaw.transform.Find("Board").position);

            // The right seat rises first; each animal flies above its seat in turn, the first one turning.
            float[] high = new float[2];
            bool turned = false;
            int first = -1;
            Assert.True(Host.RunUntil(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    // The animal's height above its seat, beyond 0.6 units.
                    float h = animals[i].transform.position.y - seesaw.seats[i].transform.position.y - 0.6f;
                    high[i] = Mathf.Max(high[i], h);
                    // Keeps the index of the first animal to pass 0.5, which must be 1, the right
                    // seat.
                    first = first < 0 && h > 0.5f ? i : first;
                    // Any tilt of more than 10 degrees from upright counts as the turn.
                    turned |= Mathf.Abs(Mathf.DeltaAngle(animals[i].transform.eulerAngles.z, 0f)) > 10f;
                }
                return high[0] > 1f && high[1] > 1f;
            }, 6f));
            Assert.Equal(1, first);
            Assert.True(turned);
            ComesOutWalking(animals[0], seesaw.seats[0]);
            ComesOutWalking(animals[1], seesaw.seats[1]);
        }

        // Its balls are laid out in rows above it; inside, the animal walks, a tap on the pool makes it
        // jump higher than its own jumps, a landing kicks the balls, and a ball that leaves comes back.
        [Fact]
        public void BallPitTheAnimalWalksAndJumpsInsideTapsMakeItJumpHighAndBallsComeBack()
        {
            // The first part loads the room without adults to check the ball layout only.
            SavedData.SetInt("SortedItemUnlocked2", 1);
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            ToyBallPit pit = ItemsDisplay.instance.sortedObjects[2].GetComponent<ToyBallPit>();
            // The pit builds its 16 balls within 2 seconds.
            Assert.True(Host.RunUntil(() => pit.balls.Length == 16, 2f));
            // Ball 9 must sit within 0.05 of the fixed offset (-0.8, 2.4, 0) from the pit.
            Assert.True(Vector3.Distance(pit.transform.position + new Vector3(0.2f - 1f, 2.4f, 0f), pit.balls[9].transform.position) < 0.05f);

            // Enter loads the scene again, so the pit is looked up anew rather than reusing the
            // earlier reference.
            BaseAnimalBehaviour animal = Enter(2, -8.5f)[0];
            pit = Find<ToyBallPit>("BallPit");
            Drop(animal, pit);
            Assert.True(Host.RunUntil(() => pit.state == ToyState.Equipped, 5f));
            Vector3 snap = pit.toySnapPosition.position;
            float[] x = { float.MaxValue, float.MinValue };
            float top = 0f;
            // The condition always returns false, so this runs the whole 3.5 seconds only to
            // record the animal's spread in x and highest point.
            Host.RunUntil(() =>
            {
                x[0] = Mathf.Min(x[0], animal.transform.position.x);
                x[1] = Mathf.Max(x[1], animal.transform.position.x);
                top = Mathf.Max(top, animal.transform.position.y - snap.y);
                return false;
            }, 3.5f);
            Assert.True(x[1] - x[0] > 1f);
            Assert.InRange(top, 0.3f, 0.9f);

            // The tap goes to the pit's Seat child.
            Tap(pit.transform.Find("Seat").position);
            bool high = false;
            // high latches once the animal passes 1 above the snap point; the wait ends only when
            // it is also back at or below it, a landing after a high jump.
            Assert.True(Host.RunUntil(() => (high |= animal.transform.position.y - snap.y > 1f) && animal.transform.position.y <= snap.y, 4f));
            Host.Run(0.1f);
            // A tenth of a second after landing, at least one ball is moving up faster than 0.5.
            Assert.Contains(pit.balls, b => b.rb.velocity.y > 0.5f);

            BallPitBall ball = pit.balls[0];
            // Moves one ball 3 units in front of the pit to check that it is brought back.
            ball.transform.position = pit.transform.position + new Vector3(0f, 0f, -3f);
            Host.Run(0.1f);
            Assert.True(Vector3.Distance(ball.transform.position, pit.transform.position) < 3f);
            ComesOutWalking(animal, pit);
        }

        [Fact]
        public void SlideTheAnimalSlidesDownIntoThePoolAndPlaysThere()
        {
            BaseAnimalBehaviour animal = Enter(3, -4.5f)[0];
            ToyBallPitSlide slide = Find<ToyBallPitSlide>("BallPitSlide");
            Drop(animal, slide);
            Assert.True(Host.RunUntil(() => slide.state == ToyState.Equipped, 5f));
            Assert.True(slide.animator.GetCurrentAnimatorStateInfo(0).IsName("BallPitSlide"));
            // Exact equality: the animal is placed on the snap point, not moved toward it.
            Assert.Equal(slide.toySnapPosition.position, animal.transform.position);

            Vector3 pool = slide.poolSnapPos.position;
            // The animal reaches the pool snap point's height within 0.01, and its x within 0.9,
            // in 2 seconds.
            Assert.True(Host.RunUntil(() => Mathf.Abs(animal.transform.position.x - pool.x) < 0.9f && Mathf.Abs(animal.transform.position.y - pool.y) < 0.01f, 2f));
            float top = 0f;
            // The result is ignored; top keeps the highest point seen, up to the first above 0.3,
            // and the range check decides.
            Host.RunUntil(() => (top = Mathf.Max(top, animal.transform.position.y - pool.y)) > 0.3f, 4f);
            Assert.InRange(top, 0.3f, 0.9f);
            ComesOutWalking(animal, slide);
        }

        // The finger drags the ball and lets it go: it is thrown, falls and bounces on the floor, and
        // the animal near it runs after it and pushes it.
        [Fact]
        public void BallThrownWithTheFingerBouncesAndTheAnimalChasesAndPushesIt()
        {
            // Toy 0 is the ball; the adult is saved at x = -15.
            BaseAnimalBehaviour animal = Enter(0, -15f)[0];
            ToyBall ball = Find<ToyBall>("Ball");
            LookAt(ball.transform.position.x);
            Assert.Same(ball, World.instance.ball);
            Vector2 at = ScreenPoint(ball.transform.position);
            Host.Touch(at, TouchPhase.Began);
            Host.Step();
            for (int i = 0; i < 10; i++)
            {
                // Ten moves of (5, 5) pixels, one per frame, flick the ball up and to the right.
                at += new Vector2(5f, 5f);
                Host.Touch(at, TouchPhase.Moved);
                Host.Step();
            }
            Host.Touch(at, TouchPhase.Ended);
            Host.Step();
            // The throw speed stays between 1 and half a unit above the ball's cap.
            Assert.InRange(ball.rb.velocity.magnitude, 1f, ball.maxThrowVelocity + 0.5f);
            Assert.True(ball.rb.useGravity);

            float vy = 0f;
            bool bounced = false;
            Assert.True(Host.RunUntil(() =>
            {
                // A bounce is a frame with upward speed above 0.5 right after one falling faster
                // than 1.
                bounced |= vy < -1f && ball.rb.velocity.y > 0.5f;
                vy = ball.rb.velocity.y;
                return bounced;
            }, 5f));
            Assert.True(Host.RunUntil(() => animal.interestedInBall, 3f));
            Vector3 spot = ball.transform.position;
            // The animal has pushed the ball once it has moved more than 0.3 in x from where the
            // animal became interested.
            Assert.True(Host.RunUntil(() => Mathf.Abs(ball.transform.position.x - spot.x) > 0.3f, 5f));
            Assert.Empty(Host.Exceptions);
        }

        // The room's walls hold a ball flicked hard toward one.
        [Fact]
        public void ABallFlickedHardTowardAWallStaysBetweenTheWalls()
        {
            // No adult is saved: only the ball and walls matter here.
            Enter(0);
            ToyBall ball = Find<ToyBall>("Ball");
            LookAt(ball.transform.position.x);
            Vector2 at = ScreenPoint(ball.transform.position);
            Host.Touch(at, TouchPhase.Began);
            Host.Step();
            for (int i = 0; i < 4; i++)
            {
                // Four moves of 40 pixels left and 10 up make a hard flick.
                at += new Vector2(-40f, 10f);
                Host.Touch(at, TouchPhase.Moved);
                Host.Step();
            }
            Host.Touch(at, TouchPhase.Ended);
            Host.Step();
            // The throw is leftward at more than half the ball's cap.
            Assert.True(ball.rb.velocity.x < -ball.maxThrowVelocity / 2f);
            Host.Run(5f);
            Assert.InRange(ball.transform.position.x, World.instance.leftWall.position.x, World.instance.rightWall.position.x);
            Assert.Empty(Host.Exceptions);
        }

        // A box dropped on a walking animal rides on it upside down, a tap makes the animal run, and
        // after five seconds the box drops off; the animal takes it again only after a minute.
        [Fact]
        public void ToyBoxDroppedOnAWalkingAnimalRidesItThenDropsOff()
        {
            BaseAnimalBehaviour animal = Enter(1, -13f)[0];
            ToyBox box = Find<ToyBox>("ToyBox");
            LookAt(box.transform.position.x);
            // The finger carries the box over the animal while it walks across the box's lane and lets
            // go just above it; the animal may turn away, so the player tries again.
            Rigidbody body = animal.GetComponent<Rigidbody>();
            // Up to five tries, stopping as soon as the box has this animal.
            for (int attempt = 0; attempt < 5 && box.animal != animal; attempt++)
            {
                // Waits, up to a minute, for the animal to walk at more than 0.5 within 0.2 of the
                // box's z lane.
                Assert.True(Host.RunUntil(() => animal.State == AnimalState.Walking && body.velocity.magnitude > 0.5f && Mathf.Abs(animal.transform.position.z - box.transform.position.z) < 0.2f, 60f));
                Host.Touch(ScreenPoint(box.transform.position), TouchPhase.Began);
                Host.Step();
                Vector3 above = box.transform.position;
                // The finger makes at least 5 moves, then keeps following a point 1.4 above the
                // moving animal until the box is within 0.15 of it, for at most 120 frames.
                for (int i = 0; i < 120 && (i < 5 || Vector3.Distance(box.transform.position, above) > 0.15f); i++)
                {
                    above = animal.transform.position + Vector3.up * 1.4f;
                    Host.Touch(ScreenPoint(above), TouchPhase.Moved);
                    Host.Step();
                }
                Host.Touch(ScreenPoint(above), TouchPhase.Ended);
                Host.Step();
                // The result is ignored; the loop's own condition checks whether the box took the
                // animal.
                Host.RunUntil(() => box.animal == animal, 1.5f);
            }
            Assert.Same(animal, box.animal);
            Assert.Same(box.gameObject, animal.coolDownTimer.timerObject);
            // It hops on, turning upside down, and rides there.
            Assert.True(Host.RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(box.transform.eulerAngles.z, 180f)) < 0.1f && Vector2.Distance(animal.transform.position + box.offset, box.transform.position) < 0.2f && Mathf.Abs(animal.transform.position.y + box.offset.y - box.transform.position.y) < 0.05f, 3f));
            // Looks 5 units from the box toward the room's middle, so the box is off the view's
            // centre when tapped.
            LookAt(box.transform.position.x + (box.transform.position.x < 0f ? 5f : -5f));
            Tap(box.transform.position + Vector3.up * 0.2f);
            // The tap has made the animal run with at least 1.5 times its walking force.
            Assert.True(animal.runForce >= animal.moveForce * 1.5f);

            // It hops down from its seat to the floor in one arc of its jump height.
            float seatY = 0f, topY = float.MinValue, arcY = float.MinValue;
            Assert.True(Host.RunUntil(() =>
            {
                float y = box.transform.position.y;
                // A frame where the box is still at its seat offset records the seat height; any
                // other adds to the highest point of the hop.
                if (Mathf.Abs(y - animal.transform.position.y - box.offset.y) < 0.01f)
                {
                    seatY = y;
                }
                else
                {
                    topY = Mathf.Max(topY, y);
                }
                // The hop ends when the box is upright again, within 6 seconds.
                return box.transform.rotation == Quaternion.identity;
            }, 6f));
            // Samples World.Parabola from the seat height to the floor at its jump height, every
            // 0.01 of t, to find the arc's top.
            for (float t = 0f; t <= 1f; t += 0.01f)
            {
                arcY = Mathf.Max(arcY, World.Parabola(Vector3.up * seatY, Vector3.up * World.GetYFromZ(box.transform.position.z), box.jumpHeight, t).y);
            }
            Assert.InRange(topY, arcY - 0.05f, arcY + 0.05f);
            Host.Run(0.5f);
            // The box rests 0.3 above the floor half a second later.
            Assert.True(Mathf.Abs(box.transform.position.y - 0.3f - World.GetYFromZ(box.transform.position.z)) < 0.05f);
            Assert.Contains(animal.State, new[] { AnimalState.Walking, AnimalState.Waiting });
            Assert.False(animal.CanUseObject(box.gameObject));
            Assert.Empty(Host.Exceptions);
        }

        // An animal that walks into a toy uses it on its own; back in it during its cooldown, it doesn't.
        [Fact]
        public void AnAnimalThatWalksIntoAToyUsesItButNotAgainDuringItsCooldown()
        {
            // An adult saved at x = 5 is already in the drums when Enter's first second has run.
            BaseAnimalBehaviour animal = Enter(6, 5f)[0];
            ToyDrums drums = Find<ToyDrums>("Drums");
            Assert.Same(drums, animal.activeToy);
            Assert.Equal(AnimalState.InToy, animal.State);
            // The longer 30-second limit gives this ride time to end on its own.
            ComesOutWalking(animal, drums, 30f);
            // The animal is put back into the drums while its cooldown is still running.
            animal.transform.position = drums.transform.position;
            Host.Run(1f);
            Assert.Equal(ToyState.Empty, drums.state);
            Assert.NotEqual(AnimalState.InToy, animal.State);
        }
    }
}
