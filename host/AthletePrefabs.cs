// The Athlete's prefabs for the Diorama scene, built once per run as inactive templates with blank art: the stadium diorama,
// its jukebox and its boss man with the board pieces. Sizes are in world units; one board pip is 0.18. The solid and trigger
// shapes are what a prefab's colliders hold: the ball, the divers' bubbles, the pool, the bouncers, paddles, gravity zones
// and the static geometry, with the board's edge triggers on the board base.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static partial class DioramaPrefabs
    {
        const float Pip = 0.18f;
        // What the prefabs hold, tuned by trying the boards' dial settings through the game's own code: the ball's mass and
        // radius, the bounciness of the walls and pieces it bounces off, the divers' bubbles, the round and hexagonal bouncers,
        // the bottom rounder's curve (radius in pips, from and to angles), the board's side walls, the short bars (in pips),
        // the paddle's bar (length and offset from its pivot, in pips) and the pool (the water's trigger).
        const float BallMass = 0.91f;
        const float BallRadius = 0.11f;
        const float Bounciness = 0.55f;
        const float BubbleRadius = 0.4f;
        const float BouncerRadius = 0.41f, HexRadius = 0.28f;
        const float RounderR = 12, RounderA0 = 180, RounderA1 = 320;
        const float WallHeight = 7.2f;
        const float ShortW = 0.85f, ShortH = 6;
        const float PaddleLength = 4, PaddleOffset = 2;
        const float PoolWidth = 8 * Pip, PoolHeight = 3 * Pip;

        static partial void RegisterAthlete()
        {
            Placeholder.RegisterResource("Dioramas/Athlete", Once("Dioramas/Athlete", AthleteDiorama));
            Placeholder.RegisterResource("AthleteJukebox", Once("AthleteJukebox", AthleteJukebox));
            Placeholder.RegisterResource("BossMen/AthleteBossMan", Once("BossMen/AthleteBossMan", AthleteBossMan));
        }

        /// <summary>The stadium diorama: one blank sprite per name in Data/AthleteDiorama.txt.</summary>
        static GameObject AthleteDiorama() => Diorama(DioramaType.Athlete);

        static GameObject AthleteJukebox()
        {
            GameObject root = Root("AthleteJukebox");
            AthleteJukebox jukebox = root.AddComponent<AthleteJukebox>();
            jukebox.HappyTrack = AudioClip.Make("AthleteHappyTrack", 120f);
            jukebox.BadTrack = AudioClip.Make("AthleteBadTrack", 120f);
            return root;
        }

        static GameObject AthleteBossMan()
        {
            GameObject root = Root("AthleteBossMan");
            AthleteBossMan boss = root.AddComponent<AthleteBossMan>();
            boss.ClaireSpecialCurve = Bump();
            boss.AthletePuzzleBasePrefab = PuzzleBase();
            boss.SimBoxPrefab = Root("SimBox").AddComponent<SpriteRenderer>();
            boss.SimBoxPrefab.sprite = Placeholder.Sprite("AthleteSimBox");
            boss.FireButtonPrefab = FireButton();
            boss.AthleteBallPrefab = Ball();
            boss.BallLauncherPrefab = Launcher();
            boss.AthletePoolPrefab = Pool();
            boss.AthleteBouncerPrefab = Bouncer("AthleteBouncer", null);
            boss.AthleteHexPinger = Bouncer("AthleteHexPinger", Hexagon(HexRadius));
            boss.RotationControlledPaddlePrefab = Paddle();
            boss.AthleteGravzonePrefab = Gravzone();
            boss.AthleteBouncerOnLinearPathPrefab = PathBouncer();
            boss.StaticGeomFourRounder = Geom("AthleteFourRounder", Arc(4 * Pip, 4 * Pip, 4 * Pip, 180f, 270f, 0.12f));
            boss.StaticGeomShortSingle = Geom("AthleteShortSingle", Box(0f, 0f, ShortW * Pip, ShortH * Pip));
            boss.StaticGeomCup = Geom("AthleteCup", Cup(6 * Pip, 3 * Pip, 0.1f));
            boss.StaticGeomBottomRounder = Geom("AthleteBottomRounder", Arc(0f, RounderR * Pip, RounderR * Pip, RounderA0, RounderA1, 0.12f));
            boss.CharacterIndicatorPrefab = Indicator();
            boss.AthleteIndirectSlider = Dial();
            boss.AthleteSliderPip = DialPip();
            boss.ScrollMatcherPrefab = Matcher();
            boss.AthleteTutorial1 = Tutorial<AthleteTutorial1>("AthleteTutorial1", (t, finger) => t.FingerSprite = finger);
            boss.AlchTutor2Prefab = Tutorial<AlchTutorial2>("AthleteDepositTutorial", (t, finger) => t.FingerSprite = finger);
            return root;
        }

        /// <summary>The board's back: solid side walls just outside the pips, and the edge triggers that reset a lost ball (below the
        /// board, and beyond the walls for a ball that flies over them).</summary>
        static SpriteRenderer PuzzleBase()
        {
            GameObject root = Root("AthletePuzzleBase");
            SpriteRenderer sr = root.AddComponent<SpriteRenderer>();
            sr.sprite = Placeholder.Sprite("AthletePuzzleBase");
            sr.sortingOrder = -1;
            Wall("LeftWall", root.transform, -3.05f);
            Wall("RightWall", root.transform, 3.05f);
            Edge("LeftEdge", root.transform, -4.4f, 0f, 2.4f, 14f);
            Edge("RightEdge", root.transform, 4.4f, 0f, 2.4f, 14f);
            Edge("BottomEdge", root.transform, 0f, -4.4f, 400f, 2.6f);
            return sr;
        }

        static void Wall(string name, Transform parent, float x)
        {
            GameObject wall = Obj(name, parent, x, WallHeight / 2f - 2.6f, 1f);
            Solid<BoxCollider2D>(wall).size = new Vector2(0.2f, WallHeight);
        }

        /// <summary>A solid collider with the pieces' shared bouncy material.</summary>
        static T Solid<T>(GameObject go) where T : Collider2D
        {
            T c = go.AddComponent<T>();
            c.sharedMaterial = Once("AthleteBouncy", () => new PhysicsMaterial2D("AthleteBouncy") { bounciness = Bounciness });
            return c;
        }

        static void Edge(string name, Transform parent, float x, float y, float w, float h)
        {
            // Behind the board (z), so a finger on a control over an edge picks the control.
            GameObject edge = Obj(name, parent, x, y, 1f);
            edge.AddComponent<AthleteEdgeTrigger>();
            BoxCollider2D box = edge.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(w, h);
        }

        /// <summary>The fire button: a sprite the finger picks through a trigger collider (so it never stops the ball).</summary>
        static AthleteFirer FireButton()
        {
            GameObject root = Root("AthleteFireButton");
            root.AddComponent<SpriteRenderer>().sprite = Placeholder.Sprite("AthleteFireButton");
            root.transform.localScale = Vector3.one;
            BoxCollider2D pick = root.AddComponent<BoxCollider2D>();
            pick.isTrigger = true;
            pick.size = new Vector2(0.3f, 0.3f);
            return root.AddComponent<AthleteFirer>();
        }

        /// <summary>The ball: script, body and circle on one object (the receivers look the ball up on the collider's object).</summary>
        static GameObject Ball()
        {
            GameObject root = Root("AthleteBall");
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            CircleCollider2D circle = root.AddComponent<CircleCollider2D>();
            circle.radius = BallRadius;
            body.mass = BallMass;
            AthleteBall ball = root.AddComponent<AthleteBall>();
            ball.MyRigidBody = body;
            ball.MyCollider = circle;
            ball.Visual = Sprite("Visual", root.transform, sprite: "AthleteBall", order: 20);
            ball.Visual.transform.localScale = Vector3.one * 0.25f;
            ball.TempParticles = Particles(root.transform);
            ball.TempParticles.name = "TempParticles";
            ball.PermenantParticles = Particles(root.transform);
            ball.PermenantParticles.name = "PermenantParticles";
            ball.MultiCurve = AnimationCurve.Linear(0, 1, 1, 1.5f);
            return root;
        }

        /// <summary>The launcher: its dial (a curved slider) turns the barrel, which holds the ball at (0.12, 0).</summary>
        static AthleteBallLauncher Launcher()
        {
            GameObject root = Root("AthleteBallLauncher");
            AthleteBallLauncher launcher = root.AddComponent<AthleteBallLauncher>();
            GameObject barrel = Obj("Barrel", root.transform);
            launcher.PossibleRotationControlee = barrel.AddComponent<AthleteRotationControlled>();
            launcher.HolderSprite = Sprite("Holder", barrel.transform, sprite: "AthleteBallHolder", order: 10);
            launcher.HolderSprite.transform.localScale = new Vector3(0.3f, 0.15f, 1f);
            launcher.HolderSprite.gameObject.AddComponent<AthleteFireSequenceFader>();
            launcher.MySlider = CurvedSlider(Obj("LauncherSlider", root.transform), launcher.PossibleRotationControlee, 0.5f);
            return launcher;
        }

        /// <summary>A dial turned around its pivot: the track, the button on the progress rotator (picked through a
        /// trigger that refers to the slider), the helper line and button, and the controlled object.</summary>
        static AthleteCurvedSlider CurvedSlider(GameObject go, AthleteControlledObject controlee, float reach)
        {
            AthleteCurvedSlider slider = go.AddComponent<AthleteCurvedSlider>();
            slider.Controlee = controlee;
            slider.OutInCurve = Linear01();
            slider.TrackSprite = Sprite("Track", go.transform, sprite: "AthleteTrack5Points90Degree", order: 1);
            slider.TrackSprite.gameObject.AddComponent<AthleteFireSequenceFader>();
            slider.ProgressRotator = Obj("ProgressRotator", go.transform).transform;
            slider.ConnectorSprite = Sprite("Connector", slider.ProgressRotator, reach / 2f, 0, 0, "AthleteConnector", 2);
            slider.ConnectorSprite.transform.localScale = new Vector3(reach, 0.03f, 1f);
            slider.ButtonSprite = Sprite("Button", slider.ProgressRotator, reach, 0, 0, "AthleteSliderButton", 3);
            slider.ButtonSprite.transform.localScale = Vector3.one * 0.15f;
            slider.ButtonSprite.gameObject.AddComponent<AthleteFireSequenceFader>();
            BoxCollider2D pick = slider.ButtonSprite.gameObject.AddComponent<BoxCollider2D>();
            pick.isTrigger = true;
            pick.size = new Vector2(2f, 2f);
            slider.ButtonSprite.gameObject.AddComponent<AthleteManipReferer>().Referee = slider;
            slider.HelperLineRenderer = Sprite("HelperLine", slider.ProgressRotator, sprite: "AthleteHelperLine", order: 2);
            slider.HelperLineRenderer.color = new Color(1, 1, 1, 0);
            slider.HelperButtonRenderer = Sprite("HelperButton", slider.ProgressRotator, sprite: "AthleteSliderButton", order: 2);
            slider.HelperButtonRenderer.color = new Color(1, 1, 1, 0);
            slider.ControleeSprite = controlee != null ? controlee.GetComponentInChildren<SpriteRenderer>(true) : null;
            return slider;
        }

        /// <summary>The pool: a trigger over the water, with no floor, so a ball may also come up into it from below (board 16's
        /// diver waits under the pool).</summary>
        static AthletePoolTrigger Pool()
        {
            GameObject root = Root("AthletePool");
            AthletePoolTrigger pool = root.AddComponent<AthletePoolTrigger>();
            BoxCollider2D water = root.AddComponent<BoxCollider2D>();
            water.isTrigger = true;
            water.size = new Vector2(PoolWidth, PoolHeight);
            Sprite("PoolSprite", root.transform, sprite: "AthletePool", order: 1).transform.localScale = new Vector3(PoolWidth, PoolHeight, 1f);
            pool.SplashParticles = Once("AthleteSplash", () => Root("AthleteSplash").AddComponent<ParticleSystem>());
            pool.WhiteParticles = Once("AthleteWhiteSplash", () => Root("AthleteWhiteSplash").AddComponent<ParticleSystem>());
            return pool;
        }

        static ParticleSystem PingerParticles() => Once("AthletePingerParticles", () => Root("AthletePingerParticles").AddComponent<ParticleSystem>());

        /// <summary>A solid bouncer that kicks the ball away: a circle, or the given outline.</summary>
        static AthletePinger Bouncer(string name, Vector2[] outline)
        {
            GameObject root = Root(name);
            AthletePinger pinger = root.AddComponent<AthletePinger>();
            if (outline == null) Solid<CircleCollider2D>(root).radius = BouncerRadius;
            else Solid<PolygonCollider2D>(root).points = outline;
            pinger.Visual = Sprite("Visual", root.transform, sprite: name, order: 2);
            pinger.Visual.transform.localScale = Vector3.one * 0.4f;
            pinger.PingerParticles = PingerParticles();
            return pinger;
        }

        /// <summary>A paddle turned by its dial: a solid bar (a pinger) reaching out from the pivot at one end.</summary>
        static AthleteCurvedSlider Paddle()
        {
            GameObject root = Root("AthleteRotationPaddle");
            GameObject paddle = Obj("Paddle", root.transform);
            AthleteRotationControlled turned = paddle.AddComponent<AthleteRotationControlled>();
            GameObject bar = Obj("PaddleBar", paddle.transform, PaddleOffset * Pip);
            AthletePinger pinger = bar.AddComponent<AthletePinger>();
            Solid<BoxCollider2D>(bar).size = new Vector2(PaddleLength * Pip, 0.08f);
            pinger.Visual = Sprite("Visual", bar.transform, sprite: "AthletePaddle", order: 2);
            pinger.Visual.transform.localScale = new Vector3(PaddleLength * Pip, 0.08f, 1f);
            pinger.PingerParticles = PingerParticles();
            // The slider is the prefab's root: the board finds the paddle by its AthleteCurvedSlider.
            return CurvedSlider(root, turned, 0.5f);
        }

        /// <summary>A gravity zone: the trigger box that pushes the ball up (or down) and its dial, side by side.</summary>
        static Transform Gravzone()
        {
            GameObject root = Root("AthleteGravzone");
            GameObject zoneObject = Obj("Zone", root.transform);
            AthleteGravzone zone = zoneObject.AddComponent<AthleteGravzone>();
            zoneObject.AddComponent<BoxCollider2D>().isTrigger = true;
            zone.backRenderer = Sprite("Back", zoneObject.transform, sprite: "AthleteGravzoneBack", order: 1);
            zone.IndicatorParticles = Particles(zoneObject.transform);
            zone.particleMask = Obj("ParticleMask", zoneObject.transform).AddComponent<SpriteMask>();
            AthleteGravControl control = zoneObject.AddComponent<AthleteGravControl>();
            control.gravzone = zone;
            zone.MySlider = CurvedSlider(Obj("GravSlider", root.transform), control, 0.4f);
            return root.transform;
        }

        /// <summary>A bouncer on a straight track: the path slider moves the bouncer (a pinger) along it.</summary>
        static AthleteLinearPathSlider PathBouncer()
        {
            GameObject root = Root("AthleteBouncerOnPath");
            AthleteLinearPathSlider slider = root.AddComponent<AthleteLinearPathSlider>();
            slider.TrackSprite = Sprite("Track", root.transform, sprite: "StraightTrack15Points", order: 1);
            slider.ButtonSprite = Sprite("Button", root.transform, sprite: "AthleteSliderButton", order: 3);
            slider.ButtonSprite.transform.localScale = Vector3.one * 0.15f;
            GameObject mover = Obj("Bouncer", root.transform);
            slider.Controlee = mover.AddComponent<AthleteControlledObject>();
            slider.dragParent = mover.transform;
            AthletePinger pinger = mover.AddComponent<AthletePinger>();
            Solid<CircleCollider2D>(mover).radius = BouncerRadius;
            pinger.Visual = Sprite("Visual", mover.transform, sprite: "AthleteBouncer", order: 2);
            pinger.Visual.transform.localScale = Vector3.one * 0.4f;
            pinger.PingerParticles = PingerParticles();
            return slider;
        }

        /// <summary>Static geometry: a sprite whose solid outline the ball bounces off (with a hit sound).</summary>
        static SpriteRenderer Geom(string name, Vector2[] outline)
        {
            GameObject root = Root(name);
            SpriteRenderer sr = root.AddComponent<SpriteRenderer>();
            sr.sprite = Placeholder.Sprite(name);
            Solid<PolygonCollider2D>(root).points = outline;
            root.AddComponent<AthleteStaticGeom>();
            return sr;
        }

        static Vector2[] Box(float x, float y, float w, float h) => new[]
        {
            new Vector2(x - w / 2, y - h / 2), new Vector2(x + w / 2, y - h / 2), new Vector2(x + w / 2, y + h / 2), new Vector2(x - w / 2, y + h / 2),
        };

        static Vector2[] Hexagon(float r)
        {
            var pts = new Vector2[6];
            for (int i = 0; i < 6; i++) pts[i] = new Vector2(Mathf.Cos(i * Mathf.PI / 3), Mathf.Sin(i * Mathf.PI / 3)) * r;
            return pts;
        }

        /// <summary>A curved band of the given thickness: the inside of a circle of radius r about (cx, cy), from angle a0 to a1.</summary>
        static Vector2[] Arc(float cx, float cy, float r, float a0, float a1, float thickness)
        {
            const int n = 10;
            var pts = new Vector2[2 * (n + 1)];
            for (int i = 0; i <= n; i++)
            {
                float a = Mathf.Deg2Rad * Mathf.Lerp(a0, a1, i / (float)n);
                var dir = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
                pts[i] = new Vector2(cx, cy) + dir * r;
                pts[2 * n + 1 - i] = new Vector2(cx, cy) + dir * (r + thickness);
            }
            return pts;
        }

        /// <summary>A cup open upwards, as one outline of floor and two walls, hanging below its cell: its rim is the pivot, so what
        /// stands on the cell above it (a diver, a launcher, a bouncer) stands clear of the rim.</summary>
        static Vector2[] Cup(float w, float h, float t) => new[]
        {
            new Vector2(-w / 2, -h), new Vector2(w / 2, -h), new Vector2(w / 2, 0), new Vector2(w / 2 - t, 0),
            new Vector2(w / 2 - t, t - h), new Vector2(-w / 2 + t, t - h), new Vector2(-w / 2 + t, 0), new Vector2(-w / 2, 0),
        };

        /// <summary>A diver's bubble: the character and bubble sprites, the score texts and the trigger circle the ball must pass.</summary>
        static AthleteCharacterIndicator Indicator()
        {
            GameObject root = Root("AthleteCharacterIndicator");
            AthleteCharacterIndicator indicator = root.AddComponent<AthleteCharacterIndicator>();
            CircleCollider2D circle = root.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = BubbleRadius;
            indicator.MyCollider = circle;
            indicator.BubbleSprite = Sprite("Bubble", root.transform, sprite: "AthleteBubbleRed", order: 5);
            indicator.BubbleSprite.transform.localScale = Vector3.one;
            indicator.CharacterSprite = Sprite("Character", root.transform, 0, 0, -0.01f, "JaneScoreIndicator", 6);
            indicator.ScoreText = WorldText("ScoreText", root.transform, "", 0, 0.15f, -0.02f);
            indicator.LevelUpText = WorldText("LevelUpText", root.transform, "Level up", 0, 0.3f, -0.02f);
            indicator.LevelUpText.gameObject.SetActive(false);
            return indicator;
        }

        /// <summary>A dial below the board: the fade mask, the back, and a vertical scroll snap whose pages are the dial's steps.</summary>
        static AthleteIndirectSlider Dial()
        {
            GameObject root = Root("AthleteIndirectSlider", true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(34, 30);
            AthleteIndirectSlider dial = root.AddComponent<AthleteIndirectSlider>();
            dial.FadeMaskImage = Image("FadeMask", root.transform, 0, 0, 34, 30);
            dial.BackgroundImage = Image("Background", root.transform, 0, 0, 34, 30);
            RectTransform snapRect = Rect("Snap", root.transform, 0, 0, 34, 30);
            ScrollRect scroll = snapRect.gameObject.AddComponent<ScrollRect>();
            scroll.content = Rect("Content", snapRect, 0, 0, 34, 10);
            dial.vss = snapRect.gameObject.AddComponent<VerticalScrollSnap>();
            return dial;
        }

        static GameObject DialPip()
        {
            GameObject root = Root("AthleteSliderPip", true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(34, 10);
            Image("PipImage", root.transform, 0, 0, 30, 4);
            return root;
        }

        static AthleteScrollMatcher Matcher()
        {
            GameObject root = Root("AthleteScrollMatcher");
            AthleteScrollMatcher matcher = root.AddComponent<AthleteScrollMatcher>();
            matcher.HintLine = root.AddComponent<LineRenderer>();
            matcher.RegularColor = new Color(1, 1, 1, 0.1f);
            matcher.PulseColor = Color.white;
            return matcher;
        }
    }
}
