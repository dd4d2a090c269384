/*
 * Builds the room's toys at start. BuildToys makes one pit-ball prefab, places the toys left to
 * right at the x values in ToyPositions, and hands the objects to ItemsDisplay in unlock order.
 * Most toys go through Toy<T>, which gives each one a snap point, a 3D trigger and a 2D hover
 * collider wired to Collideable and HoverFeedback. The ball and toy box are built by hand. So are
 * the ferris wheel and seesaw frames, which make their seats through Toy<T>. Animated toys get a
 * Spine child from Skeleton and lists from Refs, and Events adds timed art events to the first
 * animation of such a list.
 */
using UnityEngine;
using Spine.Unity;

namespace Example
{
    // The room's toys, which ItemsDisplay shows when unlocked ("SortedItemUnlocked<i>", in this order):
    // ball, toy box, ball pit, slide into the ball pit, bathtub, bubble machine, drums, piano, jump rope,
    // ferris wheel and seesaw. An animal dropped on a toy's hover collider (Collideable) or walking into
    // its trigger uses it; touches reach the toys through the room's InputManager.
    public static partial class RoomScene
    {
        // Designer values, plain.
        const float ToyTime = 5f;
        /// <summary>
        /// Length in seconds that the bathtub's active animation is set to. The bath events added
        /// in Bathtub, at 0.5 to 2.5 s, all fall inside it.
        /// </summary>
        const float BathTime = 3f;
        const float SeesawSpeed = 20f;
        /// <summary>
        /// Time in toy for each seesaw seat. It replaces the ToyTime of 5 that Toy&lt;T&gt; sets
        /// first.
        /// </summary>
        const float SeesawTime = 8f;
        /// <summary>
        /// Ball count given to both the ball pit and the slide, so both spawn the same number from
        /// the same prefab.
        /// </summary>
        const int PitBalls = 16;
        const float PitBallForce = 2f;
        /// <summary>
        /// One x per toy, in BuildToys order: 11 entries for the 11 toys, with indexes 0 to 10 each
        /// read once. Adding a toy needs a matching position here.
        /// </summary>
        static readonly float[] ToyPositions = { -17f, -14f, -10f, -6f, -2f, 2f, 5f, 8f, 11f, 14f, 17f };

        static void BuildToys(World world)
        {
            // A single linear curve from 0 at time 0 to 1 at time 1, set on the world before any
            // toy is made.
            world.animationCurves = new[] { new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) };

            // One shared prefab: the ball pit and the slide both keep this same object as
            // prefabBall.
            GameObject pitBall = PitBall();
            float[] x = ToyPositions;
            // The array order is the unlock order ItemsDisplay reads, so x[i] and the toy at index
            // i line up. For example, the bathtub is entry 4 and sits at x = -2.
            GameObject.Find("ItemsDisplay").GetComponent<ItemsDisplay>().sortedObjects = new[]
            {
                Ball(x[0]), Box(x[1]), BallPit(x[2], pitBall), Slide(x[3], pitBall), Bathtub(x[4]), BubbleMachine(x[5]),
                Drums(x[6]), Piano(x[7]), JumpRope(x[8]), FerrisWheel(x[9]), Seesaw(x[10]),
            };
        }

        // A toy an animal is dropped on: its snap point and the hover collider that takes the drop and
        // grows while a dragged animal is over it.
        static T Toy<T>(string name, ToyType type, float x, Transform parent = null) where T : ToyBase
        {
            GameObject go = GameScenes.Make(name, parent);
            // Position is set in world space after parenting, so seats made with a parent still
            // land at the given x, with y 0 and z 0.
            go.transform.position = new Vector3(x, 0f, 0f);
            T toy = go.AddComponent<T>();
            toy.toy_type = type;
            // Every toy starts with ToyTime; Seesaw overrides it per seat afterwards.
            toy.timeInToy = ToyTime;
            toy.toySnapPosition = GameScenes.Make("Snap", go.transform).transform;
            // The snap point starts half a unit above the toy's origin; BallPit and Slide move or
            // reparent it afterwards.
            toy.toySnapPosition.localPosition = new Vector3(0f, 0.5f, 0f);
            // An animal that walks into it uses it too.
            BoxCollider trigger = go.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            // The trigger spans x from -0.75 to 0.75 and y from 0 to 1 around the toy's origin.
            trigger.size = new Vector3(1.5f, 1f, 1f);

            GameObject hover = GameScenes.Make("Hover", go.transform);
            hover.transform.localPosition = new Vector3(0f, 1f, 0f);
            // The 2D hover box is 2 by 2 and centred one unit up, so it covers y 0 to 2 above the
            // toy. Piano raises it to cover 0.5 to 2.5.
            hover.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            // Collideable points back at the toy, so a drop on the hover box reaches it.
            hover.AddComponent<Collideable>().toy = toy;
            toy.hoverFeedback = hover.AddComponent<HoverFeedback>();
            // ScaleByZ sits on the same hover object and is handed straight to HoverFeedback.
            toy.hoverFeedback.scaleByZ = hover.AddComponent<ScaleByZ>();
            return toy;
        }

        static SkeletonAnimation Skeleton(Transform parent)
        {
            // Each call adds a child named Spine under the parent and returns its new
            // SkeletonAnimation, which the animation lists keep as their skeleton.
            return GameScenes.Make("Spine", parent).AddComponent<SkeletonAnimation>();
        }

        // The art's events (name, time) on the first animation of the list.
        static void Events(WeightedAsset[] refs, params (string name, float time)[] events)
        {
            foreach ((string name, float time) e in events)
            {
                // Only refs[0] receives the events, so a list with several animations gets them on
                // its first entry alone. An empty refs array throws here.
                refs[0].asset.Animation.Events.Add(new Spine.Event(e.time, new Spine.EventData(e.name)));
            }
        }

        static GameObject Ball(float x)
        {
            GameObject go = GameScenes.Make("Ball");
            // Starting at y 0.3 with a 0.3 radius sphere puts the ball's bottom at y 0.
            go.transform.position = new Vector3(x, 0.3f, 0f);
            ToyBall ball = go.AddComponent<ToyBall>();
            ball.rb = go.AddComponent<Rigidbody>();
            ball.sphereCollider = go.AddComponent<SphereCollider>();
            ball.sphereCollider.radius = 0.3f;
            // The 0.6 bounciness material is kept in pMat and also used as the sphere's shared
            // material.
            ball.pMat = new PhysicMaterial("Ball") { bounciness = 0.6f };
            ball.sphereCollider.sharedMaterial = ball.pMat;
            // The 2D circle, radius 0.4, is separate from the 3D sphere the Rigidbody collides
            // with, and slightly larger.
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            return go;
        }

        static GameObject Box(float x)
        {
            GameObject go = GameScenes.Make("ToyBox");
            go.transform.position = new Vector3(x, 0.3f, 0f);
            ToyBox box = go.AddComponent<ToyBox>();
            box.rb = go.AddComponent<Rigidbody>();
            // Freezing z and rotation keeps the box moving only in the x-y plane and upright.
            box.rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            // A sphere for its body: the stand-in's physics meets the sloped floor with spheres.
            SphereCollider collider = go.AddComponent<SphereCollider>();
            collider.radius = 0.3f;
            box.toyBoxCollider = collider;
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            box.jumpHeight = 1f;
            box.smoothTime = 0.1f;
            box.offset = new Vector3(0f, 1.6f, 0f);
            box.spineObject = Skeleton(go.transform).gameObject;
            AnimationListToyBox list = go.AddComponent<AnimationListToyBox>();
            // The list drives the same SkeletonAnimation that Skeleton made under spineObject.
            list.skeleton = box.spineObject.GetComponent<SkeletonAnimation>();
            list.IdleRef = new AnimationReferenceAsset("box_idle");
            list.OnAnimalRef = new AnimationReferenceAsset("box_on_animal");
            return go;
        }

        // A ball of the pits, with its shadow.
        static GameObject PitBall()
        {
            GameObject go = GameScenes.MakePrefab("PitBall");
            BallPitBall ball = go.AddComponent<BallPitBall>();
            ball.rb = go.AddComponent<Rigidbody>();
            ball.rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            go.AddComponent<SphereCollider>().radius = 0.1f;
            ball.mr = go.AddComponent<MeshRenderer>();
            ball.mats = new[] { new Material { name = "Red" }, new Material { name = "Blue" } };
            // shadow is assigned by name through SetField, with a Shadow on a child of the prefab.
            GameScenes.SetField(ball, "shadow", GameScenes.Make("Shadow", go.transform).AddComponent<Shadow>());
            return go;
        }

        static GameObject BallPit(float x, GameObject pitBall)
        {
            ToyBallPit pit = Toy<ToyBallPit>("BallPit", ToyType.BallPit, x);
            // Overrides the snap point that Toy<T> placed at (0, 0.5): the animal snaps 1.2 units
            // left and 0.2 up.
            pit.toySnapPosition.localPosition = new Vector3(-1.2f, 0.2f, 0f);
            pit.prefabBall = pitBall;
            pit.ballCount = PitBalls;
            pit.ballForce = PitBallForce;
            pit.ballCover = GameScenes.Make("Cover", pit.transform);
            GameObject area = GameScenes.Make("Turbulence", pit.transform);
            BoxCollider box = area.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1.5f, 0f);
            // The turbulence trigger is 4 by 4 by 2 and centred 1.5 up, so it spans x -2 to 2 and
            // y -0.5 to 3.5 around the pit.
            box.size = new Vector3(4f, 4f, 2f);
            pit.tubulence = area.AddComponent<TurbulenceArea>();
            Transform jumpTarget = GameScenes.Make("JumpTarget", pit.transform).transform;
            // The jump target at x 2.5 lies half a unit past the turbulence box's right edge at 2.
            jumpTarget.localPosition = new Vector3(2.5f, 0f, 0f);
            GameScenes.SetField(pit, "jumpTargetPos", jumpTarget);
            GameScenes.SetField(pit, "animalPosOffsetToDisableBallShadows", 0.5f);
            // The pool's front edge takes taps for the pit.
            GameObject seat = GameScenes.Make("Seat", pit.transform);
            seat.transform.localPosition = new Vector3(0f, -0.4f, -0.1f);
            seat.AddComponent<BoxCollider2D>().size = new Vector2(3f, 0.6f);
            // BallPitSeat links the tap area back to this pit.
            seat.AddComponent<BallPitSeat>().ballPit = pit;
            return pit.gameObject;
        }

        static GameObject Slide(float x, GameObject pitBall)
        {
            ToyBallPitSlide slide = Toy<ToyBallPitSlide>("BallPitSlide", ToyType.Slide, x);
            Transform pivot = GameScenes.Make("SnapPivot", slide.transform).transform;
            pivot.localPosition = new Vector3(-1f, 1.5f, 0f);
            // With worldPositionStays false the snap point keeps its local (0, 0.5). Under the
            // pivot at (-1, 1.5) it therefore sits at (-1, 2) in the slide's space.
            slide.toySnapPosition.SetParent(pivot, false);
            GameScenes.SetField(slide, "toySnapPivot", pivot);
            slide.poolSnapPos = GameScenes.Make("Pool", slide.transform).transform;
            // The pool snap point is 1.5 right of and 0.2 above the slide's origin.
            slide.poolSnapPos.localPosition = new Vector3(1.5f, 0.2f, 0f);
            slide.prefabBall = pitBall;
            slide.ballCount = PitBalls;
            slide.ballForce = PitBallForce;
            slide.animator = slide.gameObject.AddComponent<Animator>();
            return slide.gameObject;
        }

        static GameObject Bathtub(float x)
        {
            ToyBathtub tub = Toy<ToyBathtub>("Bathtub", ToyType.Owl, x);
            BathtubAnimList list = tub.gameObject.AddComponent<BathtubAnimList>();
            list.skeleton = Skeleton(tub.transform);
            list.idleRefs = Refs("bathtub_idle");
            list.activeRefs = Refs("bathtub_active");
            // The duration is set before Events runs. The four events at 0.5, 1, 2 and 2.5 s all
            // lie inside the 3 s, and each particle start comes before its end.
            list.activeRefs[0].asset.Animation.Duration = BathTime;
            Events(list.activeRefs, ("shampooParticleStart", 0.5f), ("waterParticleStart", 1f), ("shampooParticleEnd", 2f), ("waterParticleEnd", 2.5f));
            tub.animList = list;
            tub.waterParticles = Particles("Water");
            tub.shampooParticles = Particles("Shampoo");
            tub.waterPivot = GameScenes.Make("WaterPivot", tub.transform).transform;
            tub.shampooPivot = GameScenes.Make("ShampooPivot", tub.transform).transform;
            return tub.gameObject;
        }

        static GameObject Particles(string name)
        {
            // Each particle effect is a prefab holding only a ParticleSystem; the tub keeps both
            // alongside the two pivots made after them.
            GameObject go = GameScenes.MakePrefab(name);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        static GameObject BubbleMachine(float x)
        {
            ToyBubbleMachine machine = Toy<ToyBubbleMachine>("BubbleMachine", ToyType.Plane, x);
            BubbleMachineAnimList list = machine.gameObject.AddComponent<BubbleMachineAnimList>();
            list.skeleton = Skeleton(machine.transform);
            list.idleRefs = Refs("bubble_idle");
            list.activeRefs = Refs("bubble_blow");
            // A single bubbleUp event, 0.9 s into the blow animation.
            Events(list.activeRefs, ("bubbleUp", 0.9f));
            machine.animList = list;
            machine.bubbleObject = GameScenes.MakePrefab("Bubble");
            machine.bubbleEffect = Fx("BubblePop");
            machine.flyingTime = 4f;
            // Keyframes with in and out tangents of 1 give a straight line from 0 at time 0 to 1
            // at time 1.
            machine.flyingCurves = new[] { new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)) };
            machine.height = 3f;
            machine.length = 2f;
            machine.popCount = 3;
            return machine.gameObject;
        }

        static GameObject Drums(float x)
        {
            ToyDrums drums = Toy<ToyDrums>("Drums", ToyType.Drums, x);
            drums.drumPositions = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                drums.drumPositions[i] = GameScenes.Make("Drum" + i, drums.transform).transform;
                // i - 1 spreads the drums at x -1, 0 and 1, and 0.3 * (i % 2) lifts only the
                // middle one, giving y 0.5, 0.8 and 0.5.
                drums.drumPositions[i].localPosition = new Vector3(i - 1f, 0.5f + 0.3f * (i % 2), 0f);
            }
            drums.minJumps = 2;
            drums.maxJumps = 5;
            // Three clips, one per drum position.
            drums.drumSounds = GameScenes.Clips("drum", 3);
            return drums.gameObject;
        }

        static GameObject Piano(float x)
        {
            ToyPiano piano = Toy<ToyPiano>("Piano", ToyType.Xylophone, x);
            piano.hoverFeedback.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            PianoAnimList list = piano.gameObject.AddComponent<PianoAnimList>();
            list.skeleton = Skeleton(piano.transform);
            list.idleRefs = Refs("piano_idle");
            list.activeRefs = Refs("piano_active");
            piano.animList = list;
            piano.maxCountOfInputs = 3;
            piano.notes = new InstrumentNote[4];
            // The clip count comes from notes.Length, so clips[i] exists for every key.
            AudioClip[] clips = GameScenes.Clips("note", piano.notes.Length);
            for (int i = 0; i < piano.notes.Length; i++)
            {
                GameObject key = GameScenes.Make("Key" + i, piano.transform);
                // i * 0.6 - 0.9 centres the four keys at x -0.9, -0.3, 0.3 and 0.9.
                key.transform.localPosition = new Vector3(i * 0.6f - 0.9f, 0f, -0.1f);
                InstrumentNote note = piano.notes[i] = key.AddComponent<InstrumentNote>();
                note.clipNote = clips[i];
                note.myCollider = key.AddComponent<BoxCollider2D>();
                ((BoxCollider2D)note.myCollider).size = new Vector2(0.5f, 0.4f);
                note.snapPoint = GameScenes.Make("Snap", key.transform).transform;
                note.snapPoint.localPosition = new Vector3(0f, 0.3f, 0f);
                note.keySprite = GameScenes.Make("Light", key.transform);
                // Each key's light starts hidden.
                note.keySprite.SetActive(false);
                note.playTime = 0.5f;
            }
            return piano.gameObject;
        }

        static GameObject JumpRope(float x)
        {
            ToyJumpRope rope = Toy<ToyJumpRope>("JumpRope", ToyType.Trampoline, x);
            JumpRopeAnimList list = rope.gameObject.AddComponent<JumpRopeAnimList>();
            list.skeleton = Skeleton(rope.transform);
            list.idleRefs = Refs("rope_idle");
            list.activeRefs = Refs("rope_active");
            // ropeUp at 0.25 s and ropeDown at 0.75 s, on the active animation only.
            Events(list.activeRefs, ("ropeUp", 0.25f), ("ropeDown", 0.75f));
            list.idleEndRefs = Refs("rope_idle_end");
            list.activeEndRefs = Refs("rope_active_end");
            rope.animList = list;
            rope.minJumps = 2;
            rope.maxJumps = 4;
            rope.ropeUpSound = AudioClip.Blank("ropeUp");
            rope.ropeDownSound = AudioClip.Blank("ropeDown");
            return rope.gameObject;
        }

        // The wheel takes taps on its hub; its two seats take the animals.
        static GameObject FerrisWheel(float x)
        {
            GameObject go = GameScenes.Make("FerrisWheel");
            // The frame is not made through Toy<T>. It sits 0.1 back in z, while its seats get z 0
            // from Toy<T>.
            go.transform.position = new Vector3(x, 0f, 0.1f);
            GameObject hub = GameScenes.Make("Hub", go.transform);
            hub.transform.localPosition = new Vector3(0f, 3f, 0f);
            hub.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            ToyFerrisWheel wheel = go.AddComponent<ToyFerrisWheel>();
            FerrisWheelAnimList list = go.AddComponent<FerrisWheelAnimList>();
            list.skeleton = Skeleton(go.transform);
            list.IdleRefs = Refs("wheel_idle");
            list.spinRefs = Refs("wheel_spin");
            wheel.animList = list;
            var seats = new System.Collections.Generic.List<FerrisWheelSeatBase>();
            for (int i = 0; i < 2; i++)
            {
                // Seat x is x - 1.2 for the first seat and x + 1.2 for the second. With the wheel
                // at 14 that gives 12.8 and 15.2 in world space, because Toy<T> sets world
                // position after parenting.
                FerrisWheelSeatBase seat = Toy<FerrisWheelSeatBase>("Seat" + i, ToyType.FerrisWheel, x + 2.4f * i - 1.2f, go.transform);
                // collideableCol is the BoxCollider2D that Toy<T> put on the seat's hover object,
                // reached through hoverFeedback, which lives on that object.
                GameScenes.SetField(seat, "collideableCol", seat.hoverFeedback.GetComponent<Collider2D>());
                GameScenes.SetField(seat, "ferrisWheel", wheel);
                seats.Add(seat);
            }
            // The wheel receives the seat list only after both seats exist.
            GameScenes.SetField(wheel, "seats", seats);
            return go;
        }

        // The board turns on its pivot; a seat at each end. Taps on the board queue tricks.
        static GameObject Seesaw(float x)
        {
            GameObject go = GameScenes.Make("Seesaw");
            go.transform.position = new Vector3(x, 0f, 0f);
            ToySeesaw seesaw = go.AddComponent<ToySeesaw>();
            seesaw.pivotTransform = GameScenes.Make("Pivot", go.transform).transform;
            seesaw.pivotTransform.localPosition = new Vector3(0f, 0.5f, 0f);
            GameObject board = GameScenes.Make("Board", go.transform);
            board.transform.localPosition = new Vector3(0f, 0.3f, -0.1f);
            board.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.4f);
            seesaw.speedMultiplier = SeesawSpeed;
            // One full turn each way.
            seesaw.trickRotations = new[] { 360f, -360f };
            seesaw.seats = new ToySeesawBase[2];
            for (int i = 0; i < 2; i++)
            {
                // Seats are children of the pivot so they turn with it. Their world x is x - 1.5
                // and x + 1.5, e.g. 15.5 and 18.5 with the seesaw at 17.
                seesaw.seats[i] = Toy<ToySeesawBase>("Seat" + i, ToyType.Seesaw, x + 3f * i - 1.5f, seesaw.pivotTransform);
                seesaw.seats[i].toySnapPosition = null;
                // Each seat gets SeesawTime, 8 s, in place of the ToyTime set in Toy<T>.
                seesaw.seats[i].timeInToy = SeesawTime;
            }
            return go;
        }
    }
}
