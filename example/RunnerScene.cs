using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // "Runner": the mountain runner. MountainGenerator lays the ground in chunks ahead of the runner;
    // PlayerController drives the runner's body forward, jumps or dives while the mouse is held and moves
    // the camera; the score text shows the distance.
    public static class RunnerScene
    {
        // Designer values, plain.
        const int PlayerLayer = 8;
        const float RunForce = 8f;
        static readonly Vector2 JumpForce = new Vector2(0f, 60f);
        static readonly Vector2 DiveForce = new Vector2(0f, -20f);
        const float CamOffset = 10f;
        static readonly Vector2 GroundStart = new Vector2(-5f, 0f);
        static readonly Vector3 PlayerStart = new Vector3(0f, 8f, 0f);
        static readonly Vector2 AngleLimit = new Vector2(-130f, -50f);
        const int TurnMinLength = 20;
        const int TurnMaxLength = 80;

        public static void Build()
        {
            LayerMask.AddLayer(PlayerLayer, "Player");
            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cam.AddComponent<Camera>();

            GameObject go = GameScenes.Make("Player");
            go.layer = PlayerLayer;
            go.transform.position = PlayerStart;
            PlayerController player = go.AddComponent<PlayerController>();
            player.body = go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            GameObject body = GameScenes.Make("Body", go.transform);
            body.AddComponent<SpriteRenderer>();
            player.bodyTransform = body.transform;
            player.cam = camera;
            player.maskGround = 1 << 0;
            player.runForce = RunForce;
            player.jumpForce = JumpForce;
            player.diveForce = DiveForce;
            player.camOffset = CamOffset;

            // Made after the player, so that its score text is the last written in a frame.
            MountainGenerator mountain = GameScenes.Make("Mountain").AddComponent<MountainGenerator>();
            mountain.matMountain = new Material();
            mountain.tPlayer = go.transform;
            mountain.player = player;
            mountain.pos = GroundStart;
            mountain.angleLimit = AngleLimit;
            mountain.turnMinLength = TurnMinLength;
            mountain.turnMaxLength = TurnMaxLength;
            GameObject canvas = RoomScene.BuildCanvas();
            mountain.textScore = RoomScene.Panel("Score", canvas.transform).AddComponent<Text>();
        }
    }
}
