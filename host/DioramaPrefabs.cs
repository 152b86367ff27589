// The Diorama scene's prefabs, built once per run as inactive templates with blank art and registered where the game loads
// them from Resources: the Alchemist diorama, its jukebox and its boss man with the board's tile, wall, gate, piece,
// tutorial and pip prefabs.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static partial class DioramaPrefabs
    {
        /// <summary>Registers the story prefabs the Diorama scene loads by path.</summary>
        public static void Register()
        {
            // Each builder is passed to Once uncalled, under the same key as the resource path it
            // is registered at.
            Placeholder.RegisterResource("Dioramas/Alchemist", Once("Dioramas/Alchemist", AlchemistDiorama));
            Placeholder.RegisterResource("AlchemistJukebox", Once("AlchemistJukebox", AlchemistJukebox));
            Placeholder.RegisterResource("BossMen/AlchemistBossMan", Once("BossMen/AlchemistBossMan", AlchemistBossMan));
            // These four are partial methods, so a story whose file gives no body for its method
            // is dropped from this list by the compiler and none of its prefabs are registered.
            RegisterAthlete();
            RegisterJailer();
            RegisterJournalist();
            RegisterPreventer();
        }

        // Each other story registers its diorama, jukebox and boss man in a file of its own (host/<Story>Prefabs.cs).
        static partial void RegisterAthlete();
        static partial void RegisterJailer();
        static partial void RegisterJournalist();
        static partial void RegisterPreventer();

        /// <summary>The diorama: one blank sprite per name in Data/AlchemistDiorama.txt, all shown until the stage setters hide them.</summary>
        static GameObject AlchemistDiorama() => Diorama(DioramaType.Alchemist);

        /// <summary>A story's diorama: one blank sprite per name in Data/&lt;Story&gt;Diorama.txt.</summary>
        static GameObject Diorama(DioramaType type)
        {
            // The type's name sets both the root's name and the data file, e.g.
            // DioramaType.Alchemist gives "AlchemistDiorama" and Data/AlchemistDiorama.txt.
            GameObject root = Root(type + "Diorama");
            root.AddComponent<PuzzleDiorama>().DioramaType = type;
            // The file is read from the program's base directory each time this runs; a missing
            // file or folder throws, so the builder fails with no prefab.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", type + "Diorama.txt")))
            {
                // Lines are trimmed, and blank lines and lines starting with "#" are skipped, e.g.
                // "  Tree  " makes a sprite named "Tree" and "# sky" makes none; a name listed
                // twice makes two sprites.
                string name = line.Trim();
                if (name.Length > 0 && !name.StartsWith("#")) Sprite(name, root.transform);
            }
            return root;
        }

        static GameObject AlchemistJukebox()
        {
            GameObject root = Root("AlchemistJukebox");
            AlchemistJukebox jukebox = root.AddComponent<AlchemistJukebox>();
            jukebox.HappyTrack = AudioClip.Make("AlchemistHappyTrack", 120f);
            jukebox.BadTrack = AudioClip.Make("AlchemistBadTrack", 120f);
            return root;
        }

        static GameObject AlchemistBossMan()
        {
            GameObject root = Root("AlchemistBossMan");
            AlchemistBossMan boss = root.AddComponent<AlchemistBossMan>();
            // Normal tiles get walkover particles; block and mud tiles pass null, which Tile
            // skips.
            boss.PuzzleNormalTile = Tile<PuzzleNormalTile>("PuzzleNormalTile", PuzzleSquareType.Normal, t => t.WalkoverParticles = Particles(t.transform));
            boss.PuzzleBlockTile = Tile<PuzzleBlockTile>("PuzzleBlockTile", PuzzleSquareType.Block, null);
            // Both exits share the Exit setup and differ only in their square type and back
            // sprite.
            boss.AlchPuzzleExitTile = Tile<PuzzleExitTile>("AlchPuzzleExitTile", PuzzleSquareType.AlchExit, Exit);
            boss.CleoPuzzleExitTile = Tile<PuzzleExitTile>("CleoPuzzleExitTile", PuzzleSquareType.CleoExit, Exit);
            boss.OnetimeBlockPrefab = Tile<PuzzleOnetimeTile>("OnetimeBlockTile", PuzzleSquareType.OnetimeBlock, t =>
            {
                // The roots sit just in front of the back (z -0.01) at the same third scale, and
                // the animator goes on the roots child, so RootsAnimator drives only that sprite.
                SpriteRenderer roots = Sprite("Roots", t.transform, 0, 0, -0.01f, "Roots1");
                roots.transform.localScale = Vector3.one / 3f;
                t.RootsAnimator = roots.gameObject.AddComponent<Animator>();
            });
            boss.DeathTilePrefab = Tile<PuzzleDeathTile>("DeathTile", PuzzleSquareType.DeathTile, t =>
            {
                // The death overlay, like the roots, sits 0.01 in front of the back at a third
                // scale.
                t.DeathOverlaySprite = Sprite("DeathOverlay", t.transform, 0, 0, -0.01f);
                t.DeathOverlaySprite.transform.localScale = Vector3.one / 3f;
                t.WalkoverParticles = Particles(t.transform);
            });
            boss.MudTilePrefab = Tile<PuzzleMudTile>("MudTile", PuzzleSquareType.MudTile, null);

            // The wall's renderer is on the same object as its PuzzleWall and shows the horizontal
            // wall art.
            GameObject wall = Root("PuzzleWall");
            boss.PuzzleWallSprite = wall.AddComponent<PuzzleWall>();
            boss.PuzzleWallSprite.WallSprite = wall.AddComponent<SpriteRenderer>();
            boss.PuzzleWallSprite.WallSprite.sprite = Placeholder.Sprite("PuzzleWallHorizontal");
            GameObject gate = Root("PuzzleGate");
            boss.PuzzleGatePrefab = gate.AddComponent<PuzzleGate>();
            // The gate sprite sits 0.02 in front of the root, at the tiles' third scale.
            boss.PuzzleGatePrefab.GateSprite = Sprite("GateSprite", gate.transform, 0, 0, -0.02f);
            boss.PuzzleGatePrefab.GateSprite.transform.localScale = Vector3.one / 3f;

            boss.AlchemistGridPiece = Piece("AlchemistGridPiece", GridPieceIdentity.Alchemist);
            boss.CleoGridPiece = Piece("CleoGridPiece", GridPieceIdentity.Cleo);

            // Tutorial builds the finger sprite and hands it in; each setup must store it itself.
            boss.AlchTutor1Prefab = Tutorial<AlchTutorial1>("AlchTutor1", (t, finger) => t.FingerSprite = finger);
            boss.AlchTutor2Prefab = Tutorial<AlchTutorial2>("AlchTutor2", (t, finger) => t.FingerSprite = finger);
            boss.AlchTutor3Prefab = Tutorial<AlchTutorial3>("AlchTutor3", (t, finger) =>
            {
                t.FingerSprite = finger;
                // The hint stands at y 26.7 (AlchTutorial3.Start); its darkeners cover the view above and below the strip.
                t.UpperDarkener = Sprite("UpperDarkener", t.transform, 0, -25.02f, 0, order: 240);
                // The darkeners use order 240, under the finger's 250 from Tutorial, so the finger
                // stays visible over them.
                t.BottomDarkener = Sprite("BottomDarkener", t.transform, 0, -31.94f, 0, order: 240);
                t.UpperDarkener.transform.localScale = new Vector3(20, 8, 1);
                t.BottomDarkener.transform.localScale = new Vector3(20, 4, 1);
            });

            // The next line casts this root's transform to RectTransform, which throws unless the
            // root was made with one.
            GameObject pip = Root("SnapshotPip", true);
            ((RectTransform)pip.transform).sizeDelta = new Vector2(40, 40);
            // The 30 by 30 image leaves a 5-pixel margin on each side of the 40 by 40 pip.
            Image("PipImage", pip.transform, 0, 0, 30, 30);
            boss.IndicatorPrefab = pip;
            return root;
        }

        /// <summary>A board square: the tile component with its preset TileType over a square back sprite. The board
        /// scales each square by 3, so its art is a third of a unit.</summary>
        static T Tile<T>(string name, PuzzleSquareType type, Action<T> setup) where T : PuzzleTileBase
        {
            GameObject root = Root(name);
            // The component type decides the tile's behaviour; TileType is set before setup runs,
            // so setup sees it.
            T tile = root.AddComponent<T>();
            tile.TileType = type;
            // The tile's own name doubles as its back sprite's name, so each square type shows its
            // own art.
            tile.TileBack = Sprite("TileBack", root.transform, sprite: name);
            tile.TileBack.transform.localScale = Vector3.one / 3f;
            // A null setup is allowed and leaves just the back.
            setup?.Invoke(tile);
            return tile;
        }

        static void Exit(PuzzleExitTile tile)
        {
            tile.HoleSprite = Sprite("Hole", tile.transform, 0, 0, -0.01f);
            // The hole is drawn at a quarter scale, smaller than the back's third, so a rim of the
            // back shows round it.
            tile.HoleSprite.transform.localScale = Vector3.one / 4f;
            // Both exit tiles pass the same "LockinParticles" key to Once.
            tile.LockinParticlesPrefab = Once("LockinParticles", () =>
            {
                GameObject p = Root("LockinParticles");
                p.AddComponent<ParticleSystem>();
                return p;
            });
        }

        /// <summary>
        /// The particles go on a child named "Particles", and the component, not the object, is
        /// returned.
        /// </summary>
        static ParticleSystem Particles(Transform parent) => Obj("Particles", parent).AddComponent<ParticleSystem>();

        static GridPiece Piece(string name, GridPieceIdentity identity)
        {
            GameObject root = Root(name);
            GridPiece piece = root.AddComponent<GridPiece>();
            piece.Identity = identity;
            // The piece art is lifted 0.2 up and 0.1 forward and uses order 1100, above the tiles
            // and tutorial sprites; it is then scaled to 0.6.
            piece.PieceSprite = Sprite("PieceSprite", root.transform, 0, 0.2f, -0.1f, name, 1100);
            piece.PieceSprite.transform.localScale = Vector3.one * 0.6f;
            piece.TrailParticles = Particles(root.transform);
            return piece;
        }

        static GameObject Tutorial<T>(string name, Action<T, SpriteRenderer> setup) where T : MonoBehaviour
        {
            GameObject root = Root(name);
            T tutorial = root.AddComponent<T>();
            // The finger is made before setup and placed 1 in front of the root at order 250.
            setup(tutorial, Sprite("Finger", root.transform, 0, 0, -1, "TapFingerNotifier", 250));
            return root;
        }
    }
}
