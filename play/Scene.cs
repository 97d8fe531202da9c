/*
 * The scenes, set up in code as the engine would load them from its scene files: the village that
 * the game plays in, and the yard that shows the scripts that the village does not use. There is
 * no art: clips are empty and named, and nothing has a mesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    public static class Scene
    {
        /// <summary>
        /// The position is local, so for a child it is measured from the parent. A null parent
        /// makes a root object.
        /// </summary>
        static GameObject Make(string name, Transform parent, float x, float y, float z)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The trigger flag chooses between a solid collider and one that only reports overlaps.
        /// </summary>
        static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(x, y, z);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// The centre is moved along local z by forward. The arrow uses 0.5 to put its sphere at
        /// its tip, where ArrowPoint is also placed.
        /// </summary>
        static SphereCollider Sphere(GameObject go, float radius, float forward)
        {
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.center = new Vector3(0, 0, forward);
            return sphere;
        }

        /// <summary>
        /// The constraint lets this make UIButtons as well as SpriteTexts. A null panel makes a
        /// root object. SpriteText prints the assigned text unless Engine.loading is set.
        /// </summary>
        static T Text<T>(string name, GameObject panel, string text) where T : SpriteText, new()
        {
            T t = Make(name, panel == null ? null : panel.transform, 0, 0, 0).AddComponent<T>();
            t.Text = text;
            return t;
        }

        /// <summary>
        /// bringIn is the panel index that the button brings in before calling its target's method
        /// by name. -1 brings in none.
        /// </summary>
        static UIButton Button(string name, GameObject panel, string text, MonoBehaviour target, string method, UIPanelManager panels, int bringIn)
        {
            UIButton b = Text<UIButton>(name, panel, text);
            b.target = target;
            b.method = method;
            b.panelManager = panels;
            b.panel = bringIn;
            return b;
        }

        static AudioSource Speaker(string name, Transform parent, float volume)
        {
            AudioSource source = Make(name, parent, 0, 0, 0).AddComponent<AudioSource>();
            source.volume = volume;
            return source;
        }

        /// <summary>
        /// The volume range has equal ends, so the volume is fixed. The pitch range spans 0.9 to
        /// 1.1.
        /// </summary>
        static SoundPlayer.Sound Sound(string clip, float volume, bool source2)
        {
            SoundPlayer.Sound s = new SoundPlayer.Sound();
            s.clip = new AudioClip(clip);
            s.volumeRange = new Vector2(volume, volume);
            s.pitchRange = new Vector2(0.9f, 1.1f);
            s.source2 = source2;
            return s;
        }

        /// <summary>
        /// Each animation gets an empty clip that carries only its name.
        /// </summary>
        static Animation Clip(GameObject go, string clip)
        {
            Animation a = go.AddComponent<Animation>();
            a.clip = new AnimationClip(clip);
            return a;
        }

        /// <summary>Loads the village and shows the main menu.</summary>
        public static void Village()
        {
            // The builder's result is captured through the lambda. BringIn relies on Engine.Load
            // having run the builder by the time it returns; otherwise panelManager would still be
            // null.
            UIPanelManager panelManager = null;
            Engine.Load(() => panelManager = BuildVillage());
            panelManager.BringIn(2);
        }

        static UIPanelManager BuildVillage()
        {
            Make("MessengerHelper", null, 0, 0, 0).AddComponent<MessengerHelper>();

            // The screen: panels 0 game complete, 1 in play, 2 main menu, 5 pause, 6 instructions.
            GameObject ui = Make("UI", null, 0, 0, 0);
            UIPanelManager panels = ui.AddComponent<UIPanelManager>();
            Camera uiCamera = ui.AddComponent<Camera>();
            // The two null entries fill indices 3 and 4, so each name's place in this array is its
            // panel number. Panels 3 and 4 have no object.
            foreach (string name in new[] { "Game Complete", "In Play", "Main Menu", null, null, "Pause", "Instructions" })
            {
                GameObject panel = name == null ? null : Make(name, ui.transform, 0, 0, 0);
                // Every panel starts inactive, and BringIn activates one at a time.
                if (panel != null) panel.SetActive(false);
                panels.panels.Add(panel);
            }
            GameObject complete = panels.panels[0], play = panels.panels[1], menu = panels.panels[2], pause = panels.panels[5], help = panels.panels[6];

            RoundText roundText = Make("RoundTitle", ui.transform, 0, 0, 0).AddComponent<RoundText>();
            // RoundText and ScoreText each get a SpriteText on their own object. Both objects then
            // get a Renderer and a "Fade" clip.
            roundText.roundText = roundText.gameObject.AddComponent<SpriteText>();
            ScoreText scoreText = Make("ScorePopup", ui.transform, 0, 0, 0).AddComponent<ScoreText>();
            scoreText.scoreText = scoreText.gameObject.AddComponent<SpriteText>();
            foreach (SpriteText t in new[] { roundText.roundText, scoreText.scoreText })
            {
                t.gameObject.AddComponent<Renderer>();
                Clip(t.gameObject, "Fade");
            }

            // Sound: 0 theme, 1 draw, 2 release, 3 arrow hit, 4 target hit.
            GameObject speakers = Make("SoundPlayer", null, 0, 0, 0);
            speakers.AddComponent<AudioSource>();
            SoundPlayer sound = speakers.AddComponent<SoundPlayer>();
            // The theme plays at 0.3 with source2 off. The four effects play at full volume with
            // source2 on.
            sound.sounds.Add(Sound("theme", 0.3f, false));
            sound.sounds.Add(Sound("draw", 1, true));
            sound.sounds.Add(Sound("release", 1, true));
            sound.sounds.Add(Sound("arrow hit", 1, true));
            sound.sounds.Add(Sound("target hit", 1, true));
            sound.player2 = Speaker("SoundPlayer2", speakers.transform, 1);
            // WindAudio starts silent, and the same source becomes the wind manager's windAudio.
            sound.windAudio2 = Speaker("WindAudio", speakers.transform, 0);
            sound.characterAudio2 = Speaker("CharacterAudioSource", speakers.transform, 1);

            WindManager wind = Make("Wind", null, 0, 0, 0).AddComponent<WindManager>();
            wind.windText = Text<SpriteText>("WindText", play, "WIND: 0 m/s");
            wind.windArrow = Text<UIButton>("WindArrow", play, "");
            wind.windAudio = sound.windAudio2;
            // The particles sit 5 m up and 20 m out, with emission off at the start.
            wind.windParticles = Make("WindParticles", null, 0, 5, 20).AddComponent<ParticleEmitter>();
            wind.windParticles.emit = false;
            wind.absoluteMaximum = 3;
            wind.maximumParticles = 50;
            wind.difficulty1Velocity = 1;
            wind.difficulty2Velocity = 2;
            wind.difficulty3Velocity = 3;
            wind.trees = new List<Tree>();
            // The two trees stand at x -12 and 12, 25 m out. Each has a Leaves child 4 m up and
            // the same angle limits and speed.
            for (int i = 0; i < 2; i++)
            {
                Tree tree = Make("Tree" + (i + 1), null, i == 0 ? -12 : 12, 0, 25).AddComponent<Tree>();
                tree.leaves = Make("Leaves", tree.transform, 0, 4, 0).transform;
                tree.maximumAngle = 10;
                tree.minimumAngle = -10;
                tree.speed = 20;
                wind.trees.Add(tree);
            }

            GameManager game = Make("GameManager", null, 0, 0, 0).AddComponent<GameManager>();
            game.panelManager = panels;
            game.windText = wind.windText;
            game.crosshair = Text<UIButton>("Crosshair", play, "+");
            // The menu and pause sound buttons share one handler and bring in no panel.
            game.soundButton = Button("Sound", menu, "Sound: On", game, "SoundClicked", panels, -1);
            game.soundButtonPause = Button("PauseSound", pause, "Sound: On", game, "SoundClicked", panels, -1);
            game.howToPlayText = Text<SpriteText>("HowToPlay", help, "");
            // The three mode buttons bring in panel 1, In Play, before their handler runs.
            Button("VillageArcher", menu, "Village Archer", game, "VillageArcherClicked", panels, 1);
            Button("VillageAssassin", menu, "Village Assassin", game, "VillageAssassinClicked", panels, 1);
            Button("VillageExtraHard", menu, "Extra Hard", game, "VillageExtraHardClicked", panels, 1);
            Button("OpenFeint", menu, "Leaderboard", game, "OpenFeintClicked", panels, -1);
            Button("MoreFromMe", menu, "More From Me", game, "MoreFromMeClicked", panels, -1);
            Button("Upgrade", menu, "Upgrade", game, "UpgradeClicked", panels, -1);
            Button("Ok", help, "Ok", game, "OkClicked", panels, -1);
            Button("Pause", play, "Pause", game, "PauseClicked", panels, -1);
            Button("PauseResume", pause, "Resume", game, "PauseResumeClicked", panels, -1);
            Button("PauseMainMenu", pause, "Main Menu", game, "PauseMainMenuClicked", panels, -1);
            // Replay brings in In Play and MainMenu brings in Main Menu. Every other button leaves
            // panel changes to its handler.
            Button("Replay", complete, "Replay", game, "ReplayClicked", panels, 1);
            Button("MainMenu", complete, "Main Menu", game, "MainMenuClicked", panels, 2);

            // The world: solid ground, Boundary walls around the play space, the target rig at 30 m.
            Box(Make("Ground", null, 0, -0.5f, 0), 400, 1, 400, false);
            // Each row holds x, z, width and depth. The walls are 100 m tall triggers centred at y
            // 50. The first row makes a wall at x -60 that is 1 m wide and 200 m deep, spanning z
            // -80 to 120.
            float[,] walls = { { -60, 20, 1, 200 }, { 60, 20, 1, 200 }, { 0, 100, 200, 1 }, { 0, -40, 200, 1 } };
            for (int i = 0; i < 4; i++)
            {
                GameObject wall = Make("Boundary", null, walls[i, 0], 50, walls[i, 1]);
                Box(wall, walls[i, 2], 100, walls[i, 3], true);
                wall.AddComponent<Boundary>();
            }
            Transform targetRig = Make("TargetRig", null, 0, 1.5f, 30).transform;
            Box(Make("TargetFace", targetRig, 0, 0, 0), 2, 2, 0.1f, false);
            // The face is 0.1 m thick and centred at z 30, so it spans 29.95 to 30.05.
            // TargetCenter, at -0.05, sits on its near surface at 29.95.
            Make("TargetCenter", targetRig, 0, 0, -0.05f).tag = "TargetCenter";
            // TargetView lies 1.5 m right, 0.5 m up and 4 m in front of the face. It is
            // CameraChanger's only camera location.
            GameObject targetView = Make("TargetView", targetRig, 1.5f, 0.5f, -4);
            targetView.transform.rotation = Quaternion.Euler(5, -20, 0);

            // The player, and under the aiming camera the bow and the points the arrow moves between.
            Player player = Make("Player", null, 0, 0, 0).AddComponent<Player>();
            // The eye is 1.6 m above the player, and the bow and spawn points are its children, so
            // they move with the aim.
            GameObject eye = Make("FirstPersonCamera", player.transform, 0, 1.6f, 0);
            Camera firstPerson = eye.AddComponent<Camera>();
            SmoothMouseLook look = eye.AddComponent<SmoothMouseLook>();
            GameObject bowObject = Make("Bow", eye.transform, 0.1f, -0.15f, 0.3f);
            Bow bow = bowObject.AddComponent<Bow>();
            bow.maxPower = 80;
            bow.maxDrawTime = 1;
            bow.bowMesh = bowObject.AddComponent<SkinnedMeshRenderer>();
            // The bow mesh starts hidden.
            bow.bowMesh.enabled = false;
            Clip(bowObject, "Take 001");
            bowObject.AddComponent<Bowa>().b = bow;
            // Relative to the eye, the arrow spawns 0.2 m ahead and is drawn back to 0.3 m behind,
            // while stars spawn 0.5 m ahead.
            Make("ArrowSpawn", eye.transform, 0, -0.1f, 0.2f);
            Make("ArrowDrawPoint", eye.transform, 0, -0.1f, -0.3f);
            Make("StarSpawn", eye.transform, 0, -0.1f, 0.5f);

            CameraChanger cameras = Make("CameraChanger", null, 0, 0, 0).AddComponent<CameraChanger>();
            // The order fixes the camera indices: 0 first person, 1 follow, 2 target, 3 scene.
            // TargetTrigger's index 2 and the SceneCamera on index 3 depend on it, as does the
            // camera that Driver reports.
            cameras.allCameras = new List<Camera> { firstPerson, Make("FollowCamera", null, 0, 2, 0).AddComponent<Camera>(),
                Make("TargetCamera", null, 0, 2, 0).AddComponent<Camera>(), Make("SceneCamera", null, 20, 10, -20).AddComponent<Camera>() };
            cameras.cameraLocations = new List<GameObject> { targetView };
            cameras.uiCamera = uiCamera;
            cameras.firstPersonCamera = firstPerson;
            cameras.sml = look;
            cameras.followVectorOffset = new Vector3(0, 0.3f, -1.5f);

            InputManager input = Make("InputManager", null, 0, 0, 0).AddComponent<InputManager>();
            input.cameraChanger = cameras;
            input.uiPanelManager = panels;
            input.maxDrawDelta = -200;
            input.maxDriftDelta = 200;

            // The trigger box is 1 m deep and centred 3 m in front of the face, spanning world z
            // 26.5 to 27.5.
            TargetTrigger trigger = Make("TargetTrigger", targetRig, 0, 0, -3).AddComponent<TargetTrigger>();
            Box(trigger.gameObject, 4, 4, 1, true);
            trigger.cameraChanger = cameras;
            trigger.cameraIndex = 2;

            SceneCamera sceneCamera = cameras.allCameras[3].gameObject.AddComponent<SceneCamera>();
            sceneCamera.speed = 0.5f;
            sceneCamera.distanceToChangeToNewCamera = 2;
            sceneCamera.mainCamera = firstPerson;
            sceneCamera.uiCamera = uiCamera;
            sceneCamera.cameraChanger = cameras;
            // Each row holds x, y, z, pitch and yaw. Waypoint2, at (0, 15, 55) beyond the target
            // with a yaw of 180, looks back toward the player.
            float[,] flight = { { -25, 8, 0, 20, 90 }, { 0, 15, 55, 25, 180 }, { 25, 8, 0, 20, 270 } };
            for (int i = 0; i < 3; i++)
            {
                Transform w = Make("Waypoint" + (i + 1), null, flight[i, 0], flight[i, 1], flight[i, 2]).transform;
                w.rotation = Quaternion.Euler(flight[i, 3], flight[i, 4], 0);
                sceneCamera.waypoints.Add(w);
            }
            Make("GameStart", null, 0, 0, 0).AddComponent<GameStart>().sceneCamera = sceneCamera;

            // The pools, and the prefabs that they spawn.
            foreach (string pool in new[] { "Arrow", "Character", "Star" })
                Make(pool, null, 0, 0, 0).AddComponent<SpawnPool>();
            GameObject arrow = Engine.Prefab("Arrow");
            // The arrow and the star are both put on layer 8.
            arrow.layer = 8;
            arrow.AddComponent<Rigidbody>();
            Sphere(arrow, 0.02f, 0.5f);
            Arrow arrowScript = arrow.AddComponent<Arrow>();
            arrowScript.arrow = arrow.transform;
            arrowScript.arrowPoint = Make("ArrowPoint", arrow.transform, 0, 0, 0.5f).transform;
            GameObject star = Engine.Prefab("Star");
            star.layer = 8;
            star.AddComponent<Rigidbody>();
            Sphere(star, 0.05f, 0);
            star.AddComponent<Star>();
            GameObject piece = Engine.Prefab("ApplePiece");
            piece.AddComponent<Rigidbody>();

            GameObject ragdoll = Engine.Prefab("Ragdoll");
            GameObject villager = Engine.Prefab("Villager");
            // The trigger box is 1.35 m tall and centred at 0.675, so its bottom is at the
            // villager's feet.
            Box(villager, 0.6f, 1.35f, 0.4f, true).center = new Vector3(0, 0.675f, 0);
            Clip(villager, "Idle");
            ArrowCharacter character = villager.AddComponent<ArrowCharacter>();
            character.vargamragdoll = ragdoll.transform;
            character.head = Make("Head", villager.transform, 0, 1.25f, 0).transform;
            Make("Body", villager.transform, 0, 0.8f, 0);
            character.hit1 = new AudioClip("villager hit 1");
            character.hit2 = new AudioClip("villager hit 2");
            // This loop walks the villager's direct children, Head and Body, so they must be made
            // before it. Each gets a bone of the same name and local position under Ragdoll, with
            // a body and a 0.1 m sphere.
            foreach (Transform part in villager.transform)
            {
                GameObject bone = Make(part.name, ragdoll.transform, part.localPosition.x, part.localPosition.y, part.localPosition.z);
                bone.AddComponent<Rigidbody>();
                Sphere(bone, 0.1f, 0);
            }

            // The bonus round: the villager stands at CharacterSpawn, off to the side of the target
            // line, and the shared Apple is put on his head.
            Make("CharacterSpawn", null, -20, 0, 20);
            // The apple starts kinematic at the CharacterSpawn's x and z, 1.5 m up, with its
            // offset set to 0.25 m up.
            Apple apple = Make("Apple", null, -20, 1.5f, 20).AddComponent<Apple>();
            apple.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            Sphere(apple.gameObject, 0.1f, 0);
            apple.offset = new Vector3(0, 0.25f, 0);
            apple.applePiece = piece.transform;
            apple.appleClip = new AudioClip("apple burst");

            // Three levels of four rounds: 30 m, the bonus round, 40 m at a turned target, and 20 m, where
            // Extra Hard throws stars. Each level starts 5 m farther back than the one before.
            ArrowManager arrows = Make("ArrowManager", null, 0, 0, 0).AddComponent<ArrowManager>();
            arrows.arrow = arrow.transform;
            arrows.star = star.transform;
            arrows.cameraChanger = cameras;
            arrows.player = player;
            arrows.gameManager = game;

            player.R1 = Text<SpriteText>("R1", play, "0");
            player.R2 = Text<SpriteText>("R2", play, "0");
            player.R3 = Text<SpriteText>("R3", play, "0");
            player.R4 = Text<SpriteText>("R4", play, "0");
            player.shotScore = Text<SpriteText>("ShotScore", play, "");
            player.finalScoreText = Text<SpriteText>("FinalScore", complete, "");
            player.highScoreText = Text<SpriteText>("HighScore", complete, "");
            player.panelManager = panels;
            player.targetRig = targetRig;
            player.bow = bow;
            player.arrowManager = arrows;
            player.arrowNPC = villager.transform;
            player.maxRounds = 4;
            player.numberOfLevels = 3;
            // Each row is one round's spawn: x, z, bow power and target rotation. The z is moved 5
            // m back per level, so Spawn3-3, the third round of the third level, stands at z -20
            // with power 1.2 and the target turned 25.
            float[,] spawns = { { 0, 0, 1, 0 }, { -20, 12, 1, 0 }, { 0, -10, 1.2f, 25 }, { 0, 10, 0.8f, 0 } };
            player.levels = new Player.Level[3];
            for (int level = 0; level < 3; level++)
            {
                Player.Level l = player.levels[level] = new Player.Level();
                l.spawnLocations = new Player.SpawnLocation[4];
                l.rounds = new Player.Round[4];
                for (int i = 0; i < 4; i++)
                {
                    Player.SpawnLocation s = l.spawnLocations[i] = new Player.SpawnLocation();
                    s.location = Make("Spawn" + (level + 1) + "-" + (i + 1), null, spawns[i, 0], 0, spawns[i, 1] - 5 * level).transform;
                    s.bowPower = spawns[i, 2];
                    s.targetRotation = spawns[i, 3];
                    Player.Round r = l.rounds[i] = new Player.Round();
                    // Stars are thrown only in the fourth round of the third level.
                    bool stars = i == 3 && level == 2;
                    r.roundTitle = stars ? "Star Round" : new[] { "Round 1", "Bonus Round", "Round 3", "Round 4" }[i];
                    r.bonusRound = i == 1;
                    r.followArrow = i != 1;
                    r.weaponType = stars ? Player.Round.WeaponTypes.Star : Player.Round.WeaponTypes.Bow;
                    // The bonus round gets one arrow and no arrow following; every other round
                    // gets three arrows. Each scores array is sized to match.
                    r.maxArrows = i == 1 ? 1 : 3;
                    r.scores = new int[r.maxArrows];
                }
            }
            // The panel manager is handed back so that Village can bring in the menu after
            // loading.
            return panels;
        }

        /// <summary>Loads the yard: a spawner and its pool of crates, and a cart that rolls into a villager.</summary>
        public static void Yard()
        {
            Engine.Load(() =>
            {
                Box(Make("Ground", null, 0, -0.5f, 0), 100, 1, 100, false);
                Make("Crates", null, 0, 0, -5).AddComponent<SpawnPool>();
                SimpleSpawner spawner = Make("Spawner", null, 0, 0, 0).AddComponent<SimpleSpawner>();
                // The spawner names its pool "Crates", which matches the pool object's name.
                spawner.poolName = "Crates";
                spawner.testPrefab = Engine.Prefab("Crate").transform;
                // The spawner uses a Crate prefab, with an amount of 5 and an interval of 0.5.
                spawner.spawnAmount = 5;
                spawner.spawnInterval = 0.5f;

                // The cart lies on its side, so its down axis points along x at the villager.
                GameObject cart = Make("Cart", null, 0, 0.6f, 0);
                cart.transform.rotation = Quaternion.Euler(0, 0, 90);
                Rigidbody body = cart.AddComponent<Rigidbody>();
                // With gravity off, the 1000 kg cart keeps its 0.6 m height.
                body.mass = 1000;
                body.useGravity = false;
                cart.AddComponent<ConstantForce>();
                cart.AddComponent<clscar>();
                // Rotating local (0, -1, 0) by 90 degrees about z gives (1, 0, 0), so the bumper
                // sits at world (1, 0.6, 0), on the side facing the villager at x 8.
                Sphere(Make("bumper", cart.transform, 0, -1, 0), 0.5f, 0);

                GameObject villager = Make("Villager", null, 8, 0, 0);
                // The box is 1.8 m tall and centred at 0.9, so it stands on the ground.
                Box(villager, 0.6f, 1.8f, 0.4f, true).center = new Vector3(0, 0.9f, 0);
                Clip(villager, "Walk");
                villager.AddComponent<clstrigger>();
                villager.AddComponent<clskinetify>();
                clsurgentnodes nodes = villager.AddComponent<clsurgent>().vargamnodes;
                // Each row is a part's local position, in the order of the names below.
                float[,] bones = { { 0, 1, 0 }, { 0, 1.6f, 0 }, { -0.4f, 1.2f, 0 }, { 0.4f, 1.2f, 0 }, { -0.2f, 0.4f, 0 }, { 0.2f, 0.4f, 0 } };
                string[] names = { "Spine", "Head", "ArmLeft", "ArmRight", "LegLeft", "LegRight" };
                Transform[] parts = new Transform[6];
                for (int i = 0; i < 6; i++)
                {
                    GameObject bone = Make(names[i], villager.transform, bones[i, 0], bones[i, 1], bones[i, 2]);
                    // Every part starts kinematic, with a 0.15 m sphere.
                    bone.AddComponent<Rigidbody>().isKinematic = true;
                    Sphere(bone, 0.15f, 0);
                    parts[i] = bone.transform;
                }
                // Each node array is given the single matching part.
                nodes.vargamspine = new[] { parts[0] };
                nodes.vargamhead = new[] { parts[1] };
                nodes.vargamarmleft = new[] { parts[2] };
                nodes.vargamarmright = new[] { parts[3] };
                nodes.vargamlegleft = new[] { parts[4] };
                nodes.vargamlegright = new[] { parts[5] };
            });
        }
    }
}
