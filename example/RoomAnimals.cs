/*
 * Builds the room's animals for World. BuildAnimals sets the ground mask, places the food box and
 * milk bottle, and tags the baby prefabs. It then builds the sloped floor and the bed, and makes
 * the three adult prefabs through Adult. Adult puts physics, tuning values and a Spine body on
 * each prefab, along with a mind bubble, a hat and an effect. It fills the animation list by
 * reflection: each public WeightedAsset[] field is set from its own name. One private tuning field
 * of BaseAnimalBehaviour is also set by reflection.
 */
using System.Reflection;
using UnityEngine;
using Spine.Unity;

namespace Example
{
    // The room's animals: the adult prefabs World.LoadAdult spawns (small and tall unicorns, pegasi) with
    // their Spine body, animation lists, mind bubble, cooldown timer, hat and physics body, and the sloped
    // floor they stand on (y = z / 2.7475, as World.GetYFromZ places things).
    public static partial class RoomScene
    {
        // Designer values, plain.
        const int GroundLayer = 8;
        const float AnimalRadius = 0.5f;
        const float MoveForce = 8f;
        const float MoveDrag = 5f;
        const float TrashTimeMin = 60f;
        const float TrashTimeMax = 120f;
        const float DancingDistance = 1.5f;
        const float DanceCooldownTime = 30f;
        const float DanceAreaRadius = 1.5f;
        const float BedSleepTime = 5f;
        static readonly Vector3 BedPosition = new Vector3(-2.5f, 0f, 1.5f);
        static readonly Vector2 FoodBoxPosition = new Vector2(-430f, -220f);
        static readonly Vector2 MilkBottlePosition = new Vector2(-300f, -220f);

        static void BuildAnimals(World world)
        {
            // 1 << 8 = 256 selects layer 8 only, which is the same GroundLayer the floor is put on
            // below.
            world.groundMask = 1 << GroundLayer;
            ((ItemFoodBox)world.uiFoodBox).TagFilter = "Unicorn";
            ((RectTransform)world.uiFoodBox.transform).anchoredPosition = FoodBoxPosition;
            // Babies carry the animals' tag too (the food box turns their colliders off while it is held).
            ((ItemMilkBottle)world.uiMilkBottle).TagFilter = "Unicorn";
            ((RectTransform)world.uiMilkBottle.transform).anchoredPosition = MilkBottlePosition;
            ((ItemMilkBottle)world.uiMilkBottle).attentionAnim = new AnimationClip { name = "MilkBottleAttention" };
            // These baby prefabs must already be set on world, each with a BaseBabyBehaviour whose
            // mindBubble is assigned, before this loop runs.
            foreach (GameObject baby in new[] { world.prefabSmallUnicornBaby, world.prefabTallUnicornBaby, world.prefabFlyingUnicornBaby })
            {
                baby.tag = "Unicorn";
                baby.GetComponent<BaseBabyBehaviour>().mindBubble.gameObject.tag = "MindBubble";
            }
            // The floor and bed are built before the adults, which are only stored as prefabs
            // here.
            BuildFloor();
            BuildBed();
            world.prefabSmallUnicorn = Adult<UnicornBehaviour, UnicornAnimList>("SmallUnicorn");
            world.prefabTallUnicorn = Adult<UnicornBehaviour, UnicornAnimList>("TallUnicorn");
            world.prefabFlyingUnicorn = Adult<PegasiBehaviour, PegasiAnimList>("FlyingUnicorn");
        }

        // A bed with one seat: an animal dropped on it sleeps there for its seat's timer.
        static void BuildBed()
        {
            GameObject go = GameScenes.Make("Bed");
            // The bed's y comes from its z through World.GetYFromZ, so it stands on the sloped
            // floor.
            go.transform.position = new Vector3(BedPosition.x, World.GetYFromZ(BedPosition.z), BedPosition.z);
            BedBehaviour bed = go.AddComponent<BedBehaviour>();
            bed.sleepTime = BedSleepTime;
            BoxCollider2D area = go.AddComponent<BoxCollider2D>();
            area.size = new Vector2(2.5f, 1.5f);
            area.offset = new Vector2(0f, 0.6f);
            // The bed's collider area is linked to the bed through a Collideable on the same
            // object.
            go.AddComponent<Collideable>().bed = bed;
            GameObject seat = GameScenes.Make("Seat", go.transform);
            seat.transform.localPosition = new Vector3(0f, 0.4f, -0.1f);
            // seats and timers are parallel arrays of length 1: one seat, one timer.
            bed.seats = new[] { seat.transform };
            bed.timers = new[] { SeatTimer(go.transform) };
        }

        // The timer moves itself up to its grandparent when it wakes.
        static Timer SeatTimer(Transform parent)
        {
            // The chain is Timer → TimerHolder → Bed, so the grandparent the timer moves up to is
            // the bed.
            GameObject go = GameScenes.Make("Timer", GameScenes.Make("TimerHolder", parent).transform);
            go.transform.localPosition = new Vector3(0f, 2f, -0.2f);
            Timer timer = go.AddComponent<Timer>();
            timer.box = GameScenes.Make("Box", go.transform);
            timer.box.AddComponent<SpriteRenderer>();
            GameObject text = GameScenes.Make("Text", go.transform);
            text.AddComponent<MeshRenderer>();
            timer.timerText = text.AddComponent<TMPro.TextMeshPro>();
            timer.progressBar = GameScenes.Make("Progress", GameScenes.Make("ProgressBar", go.transform).transform).transform;
            return timer;
        }

        // One box turned about x so that its top face is the floor plane through the origin.
        static void BuildFloor()
        {
            GameObject floor = GameScenes.Make("Floor");
            floor.tag = "Bottom";
            floor.layer = GroundLayer;
            // This is the floor's tilt. If GetZFromY(1) returns 2.7475, it is atan(1 / 2.7475) ≈
            // 20 degrees.
            float slope = Mathf.Atan2(1f, World.GetZFromY(1f)) * Mathf.Rad2Deg;
            // A negative x rotation tilts the top face so that it rises as z grows.
            floor.transform.rotation = Quaternion.Euler(-slope, 0f, 0f);
            // The centre moves half the box's thickness (0.5) along the tilted down axis, so the
            // top face of the 1-unit-thick box passes through the origin.
            floor.transform.position = floor.transform.rotation * (Vector3.down * 0.5f);
            BoxCollider box = floor.AddComponent<BoxCollider>();
            box.size = new Vector3(400f, 1f, 40f);
            // The floor has zero friction, like the animals' sphere material.
            box.sharedMaterial = new PhysicMaterial("Floor") { dynamicFriction = 0f, staticFriction = 0f };
        }

        static GameObject Adult<TAnimal, TList>(string name) where TAnimal : UnicornBehaviour where TList : AnimationListBase
        {
            GameObject go = GameScenes.MakePrefab(name);
            go.tag = "Unicorn";
            Rigidbody rb = go.AddComponent<Rigidbody>();
            // Frozen rotation stops physics from tipping the animal over.
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            // The sphere's centre sits one radius up, so its bottom touches the object's origin.
            sphere.center = new Vector3(0f, AnimalRadius, 0f);
            sphere.radius = AnimalRadius;
            // This 2D circle is a separate collider for touches, apart from the 3D sphere used for
            // physics.
            CircleCollider2D touch = go.AddComponent<CircleCollider2D>();
            touch.offset = new Vector2(0f, 0.75f);
            touch.radius = 0.8f;

            TAnimal animal = go.AddComponent<TAnimal>();
            animal.sphereCollider = sphere;
            animal.touchableCollider = touch;
            animal.pMat = new PhysicMaterial("Animal") { dynamicFriction = 0f, staticFriction = 0f };
            // The sphere shares the pMat instance stored on the animal.
            sphere.sharedMaterial = animal.pMat;
            animal.pMatRagdoll = new PhysicMaterial("Ragdoll") { bounciness = 0.3f };
            animal.pMat2D = new PhysicsMaterial2D("Animal2D");
            animal.pMat2DSlide = new PhysicsMaterial2D("Slide2D") { friction = 0f };
            animal.moveForce = MoveForce;
            animal.moveDrag = MoveDrag;
            animal.trashTimeMin = TrashTimeMin;
            animal.trashTimeMax = TrashTimeMax;
            animal.jumpHeight = 2f;
            animal.dancingDistance = DancingDistance;
            animal.danceCooldownTime = DanceCooldownTime;
            // The field names must match exactly. A wrong name makes GetField return null and
            // SetValue throw.
            SetAnimalField(animal, "walkStuckSpeedThreshold", 0.2f);
            SetAnimalField(animal, "walkStuckTimeout", 2f);
            animal.coolDownTimer = go.AddComponent<CoolDownTimer>();

            // Unicorns gather for a dance when others come within this area.
            SphereCollider area = GameScenes.Make("DanceArea", go.transform).AddComponent<SphereCollider>();
            area.isTrigger = true;
            // The dance area shares the body sphere's centre, with a 1.5 radius against the body's
            // 0.5.
            area.center = sphere.center;
            area.radius = DanceAreaRadius;

            GameObject body = GameScenes.Make("Spine", go.transform);
            animal.skeletonAnimation = body.AddComponent<SkeletonAnimation>();
            body.AddComponent<MeshRenderer>();
            TList list = go.AddComponent<TList>();
            // Each public instance field of type WeightedAsset[] is filled. For example,
            // "idleRefs" becomes "idle" and is passed to Refs as "idle_1" and "idle_2".
            foreach (FieldInfo f in typeof(TList).GetFields())
            {
                if (f.FieldType == typeof(WeightedAsset[]))
                {
                    // This assumes each such field name ends in "Refs". A name shorter than 4
                    // characters makes Substring throw.
                    string anim = f.Name.Substring(0, f.Name.Length - "Refs".Length).ToLowerInvariant();
                    f.SetValue(list, Refs(anim + "_1", anim + "_2"));
                }
            }
            animal.baseAnimList = list;

            GameObject bubble = GameScenes.Make("MindBubble", go.transform);
            bubble.tag = "MindBubble";
            // The bubble floats 2.2 above the animal, slightly in front of it (z = -0.5).
            bubble.transform.localPosition = new Vector3(0f, 2.2f, -0.5f);
            animal.mindBubble = bubble.AddComponent<MindBubble>();
            animal.mindBubble.animal = animal;
            animal.mindBubble.displayTime = 3f;
            animal.mindBubble.iconPlaceholder = GameScenes.Make("Icon", bubble.transform).AddComponent<SpriteRenderer>();
            animal.mindBubble.boxCollider2D = bubble.AddComponent<BoxCollider2D>();
            animal.mindBubble.goPostcard = GameScenes.Make("Postcard", bubble.transform);
            // The postcard child starts hidden.
            animal.mindBubble.goPostcard.SetActive(false);
            // There are 7 bubble sprites (bubble0 to bubble6) and 4 talk sprites (talk0 to talk3).
            animal.mindBubble.icons = Sprites("bubble", 7);
            animal.mindBubble.communicateIcons = Sprites("talk", 4);

            // The hat is shown with the saved picture on a copy of the postcard material.
            animal.hat = GameScenes.Make("Hat", go.transform);
            animal.hat.transform.localPosition = new Vector3(0f, 1.6f, -0.1f);
            GameScenes.Make("HatMesh", animal.hat.transform).AddComponent<MeshRenderer>();
            animal.matPostcard = new Material { name = "Postcard" };
            animal.receiveHatFX = GameScenes.Make("HatFX", go.transform);
            animal.receiveHatFX.AddComponent<ParticleSystem>();
            // The hat effect starts inactive.
            animal.receiveHatFX.SetActive(false);
            return go;
        }

        // A private serialized field of BaseAnimalBehaviour, as the prefab sets it.
        static void SetAnimalField(BaseAnimalBehaviour animal, string field, object value)
        {
            // Only fields declared on BaseAnimalBehaviour are searched, with non-public and
            // instance binding.
            typeof(BaseAnimalBehaviour).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(animal, value);
        }

        static Sprite[] Sprites(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            // Each sprite is 64 × 64 and named by appending its index to the base name.
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Sprite.Blank(64, 64, name + i);
            }
            return sprites;
        }
    }
}
