/*
 * Builds the flying game scene: it registers two layers, sets up sound, a camera and an input
 * manager, then fills a FlyingGameManager with tuning constants, the flyer, bounds, prefabs,
 * weighted power-ups and UI. The prefab helpers stack up: Scroller is the base, and Obstacle and
 * PowerUp add a layer or tag, a collider and a generic component. After the power-up array is
 * built, three entries are configured further by fixed index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // "FlyingPrototype": FlyingGameManager with the flying unicorn (held touch lifts it through
    // FlyingGameInputManager), the ceiling and floor, the cloud, obstacle, coin and power-up prefabs, the
    // coins and hearts, and the end panel with its back and retry buttons.
    public static class FlyingScene
    {
        // Designer values, plain.
        const float BaseSpeedMultiplier = 3f;
        const float SpawningTimeStep = 2f;
        const float SpawnChance = 50f;
        const float MaxGameTime = 60f;
        const float PowerUpDuration = 5f;
        static readonly Vector3 FlyerPosition = new Vector3(-5f, 0f, 0f);
        static readonly Vector3 SpawnOffset = new Vector3(2f, 0f, 0f);
        /// <summary>
        /// Speed rises from 0.1 at time 0 to 0.3 at time 1.
        /// </summary>
        static readonly AnimationCurve SpeedCurve = new AnimationCurve(new Keyframe(0f, 0.1f), new Keyframe(1f, 0.3f));
        /// <summary>
        /// One cycle that starts and ends at 0.5, peaking at 1 at 0.25 and dropping to 0 at 0.75.
        /// AnimationCurve is a class, so the sliding obstacle and every power-up share this one
        /// instance.
        /// </summary>
        static readonly AnimationCurve BobCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, 0f), new Keyframe(1f, 0.5f));
        /// <summary>
        /// The flyer goes on layer 8 and obstacles on layer 9.
        /// </summary>
        const int PlayerLayer = 8;
        const int ObstacleLayer = 9;

        public static void Build()
        {
            // Both layers are registered before any object is put on them.
            LayerMask.AddLayer(PlayerLayer, "Player");
            LayerMask.AddLayer(ObstacleLayer, "Obstacle");
            RoomScene.BuildSound();
            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>().orthographicSize = 5f;
            GameScenes.Make("FlyingGameInputManager").AddComponent<FlyingGameInputManager>();

            FlyingGameManager game = GameScenes.Make("FlyingGameManager").AddComponent<FlyingGameManager>();
            game.baseScrollingSpeedMultiplier = BaseSpeedMultiplier;
            game.spawningTimeStep = SpawningTimeStep;
            game.spawnOffset = SpawnOffset;
            game.spawnChance = SpawnChance;
            game.speedCurve = SpeedCurve;
            game.maxGameTime = MaxGameTime;
            // Three lives, matching the three hearts made by GameScenes.Hearts.
            game.lives = 3;
            game.flyer = Flyer();
            // The ceiling comes first and the floor second.
            game.bounds = new[] { GameScenes.Make("Ceiling").AddComponent<BoxCollider2D>(), GameScenes.Make("Floor").AddComponent<BoxCollider2D>() };

            game.cloudPrefab = Scroller("Cloud", "Untagged");
            game.cloudPrefab.GetComponent<ScrollAcrossScript>().isCloud = true;
            game.cloudSprites = new[] { Sprite.Blank(64, 32), Sprite.Blank(96, 48) };
            // Index 0 is the rotating obstacle and index 1 the sliding one, which the next line
            // depends on.
            game.obstacles = new[] { Obstacle<RotatingObstacleInitialization>("RotatingObstacle"), Obstacle<SlidingObstacle>("SlidingObstacle") };
            game.obstacles[1].GetComponent<SlidingObstacle>().curve = BobCurve;
            // The coin is tagged Coin and has a trigger collider.
            game.coinPrefab = Scroller("Coin", "Coin");
            game.coinPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
            game.coinEffect = RoomScene.Fx("CoinEffect");
            game.powerUpEffect = RoomScene.Fx("PowerUpEffect");
            game.temporaryPowerUp = GameScenes.MakePrefab("TemporaryPowerUp");
            game.temporaryPowerUp.AddComponent<TemporaryEffect>();
            // Life and Diamond each carry twice the weight of each of the other three; the weights
            // sum to 7.
            game.powerUps = new[]
            {
                new PowerUp { prefab = PowerUp<LifePowerUp>("LifePowerUp"), weight = 2 },
                new PowerUp { prefab = PowerUp<DiamondPowerUp>("DiamondPowerUp"), weight = 2 },
                new PowerUp { prefab = PowerUp<StarPowerUp>("StarPowerUp"), weight = 1 },
                new PowerUp { prefab = PowerUp<LaserPowerUp>("LaserPowerUp"), weight = 1 },
                new PowerUp { prefab = PowerUp<CrownPowerUp>("CrownPowerUp"), weight = 1 }
            };
            // Indices 2, 3 and 4 here must match the array order above: star, laser, crown.
            StarPowerUp star = game.powerUps[2].prefab.GetComponent<StarPowerUp>();
            star.strength = 2f;
            star.amountOfParticles = 8;
            // Debris is a separate prefab with a sprite, a 2D rigidbody and DestroySelf.
            star.particle = GameScenes.MakePrefab("Debris");
            star.particle.AddComponent<SpriteRenderer>();
            star.particle.AddComponent<Rigidbody2D>();
            star.particle.AddComponent<DestroySelf>();
            // The laser is built as its own prefab and then attached to the laser power-up by
            // reference.
            DestructionLaser laser = GameScenes.MakePrefab("Laser").AddComponent<DestructionLaser>();
            laser.gameObject.AddComponent<LineRenderer>();
            laser.color = new Color(1f, 0f, 0f, 1f);
            laser.pulseDuration = 0.2f;
            laser.shootingInterval = 0.5f;
            game.powerUps[3].prefab.GetComponent<LaserPowerUp>().laser = laser.gameObject;
            // The coin attractor uses a trigger circle with radius 3.
            CoinAtractor atractor = GameScenes.MakePrefab("CoinAtractor").AddComponent<CoinAtractor>();
            atractor.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            atractor.GetComponent<CircleCollider2D>().radius = 3f;
            atractor.force = 5f;
            atractor.gravityForce = 2f;
            game.powerUps[4].prefab.GetComponent<CrownPowerUp>().coinAtractor = atractor.gameObject;

            GameObject canvas = RoomScene.BuildCanvas();
            game.coinText = RoomScene.Panel("Coins", canvas.transform).AddComponent<TMPro.TextMeshProUGUI>();
            game.hearts = GameScenes.Hearts(canvas.transform);
            GameObject panel = GameScenes.EndPanel(canvas.transform, game.GoBackPress, game.TryAgainPress);
            game.uiPanel = (RectTransform)panel.transform;
            game.coinTextEnd = RoomScene.Panel("EndCoins", panel.transform).AddComponent<TMPro.TextMeshProUGUI>();
        }

        static FlyingUnicornController Flyer()
        {
            // The flyer reuses the dancing unicorn and then adds physics: layer 8, a dynamic
            // Rigidbody2D and a circle collider of radius 0.5.
            JumpingUnicorn unicorn = DancingScene.Unicorn("Flyer", FlyerPosition);
            GameObject go = unicorn.gameObject;
            go.layer = PlayerLayer;
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            return go.AddComponent<FlyingUnicornController>();
        }

        // A prefab that scrolls across the screen.
        static GameObject Scroller(string name, string tag)
        {
            GameObject go = GameScenes.MakePrefab(name);
            // The tag is set on the prefab, so copies made from it carry the same tag.
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ScrollAcrossScript>();
            return go;
        }

        /// <summary>
        /// T must derive from ObstacleInitialization. Its child field points at the Sprite child,
        /// which keeps the visual apart from the root collider.
        /// </summary>
        static GameObject Obstacle<T>(string name) where T : ObstacleInitialization
        {
            GameObject go = Scroller(name, "Obstacle");
            go.layer = ObstacleLayer;
            go.AddComponent<BoxCollider2D>();
            GameObject sprite = GameScenes.Make("Sprite", go.transform);
            sprite.AddComponent<SpriteRenderer>();
            go.AddComponent<T>().child = sprite.transform;
            return go;
        }

        /// <summary>
        /// Every power-up gets the shared bob curve, a movement speed of 0.5, a curve multiplier of
        /// 1 and a 5 second duration.
        /// </summary>
        static GameObject PowerUp<T>(string name) where T : BasePowerUp
        {
            GameObject go = Scroller(name, "PowerUp");
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            T powerUp = go.AddComponent<T>();
            powerUp.movementCurve = BobCurve;
            powerUp.movementSpeed = 0.5f;
            powerUp.curveMultiplier = 1f;
            powerUp.powerUpDuration = PowerUpDuration;
            return go;
        }
    }
}
