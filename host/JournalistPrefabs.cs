// The Journalist's prefabs, built once per run as inactive templates with blank art and registered where the game loads
// them from Resources: the newspaper-office diorama, the jukebox with its pen-scratch and footsteps sources, and the boss
// man with the board's square, blotch, proximity blotch, activator, shredder and waypoint, line, paper, pen, pip and
// tutorial prefabs.
using System;
using System.IO;
using I2.Loc;
using StandIn;
using UnityEngine;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static partial class DioramaPrefabs
    {
        /// <summary>
        /// Each Resources path is also the key given to Once, and the builders are handed over as
        /// method groups rather than being called here.
        /// </summary>
        static partial void RegisterJournalist()
        {
            Placeholder.RegisterResource("Dioramas/Journalist", Once("Dioramas/Journalist", JournalistDiorama));
            Placeholder.RegisterResource("JournalistJukebox", Once("JournalistJukebox", JournalistJukebox));
            Placeholder.RegisterResource("BossMen/JournalistBossMan", Once("BossMen/JournalistBossMan", JournalistBossMan));
        }

        /// <summary>The diorama: one blank sprite per name in Data/JournalistDiorama.txt; the stage setters show and hide them.</summary>
        static GameObject JournalistDiorama() => Diorama(DioramaType.Journalist);

        /// <summary>The story's music, and two sources: the looping pen scratch that BoostPen swells while a line is drawn,
        /// and the looping footsteps of an actor walking its line.</summary>
        static GameObject JournalistJukebox()
        {
            // Every child below is parented to root.transform, so the pen and footsteps sources
            // are part of the jukebox template.
            GameObject root = Root("JournalistJukebox");
            JournalistJukebox jukebox = root.AddComponent<JournalistJukebox>();
            jukebox.HappyTrack = AudioClip.Make("JournalistHappyTrack", 120f);
            jukebox.BadTrack = AudioClip.Make("JournalistBadTrack", 120f);
            jukebox.PenSource = Source(Obj("PenSource", root.transform));
            jukebox.PenSource.clip = AudioClip.Make("PenScratchLoop", 2f);
            // Looping makes each source repeat its short clip for as long as it plays. Without it,
            // the scratch or the footsteps would stop after one clip length while a line is still
            // being drawn or walked.
            jukebox.PenSource.loop = true;
            jukebox.FootstepsSource = Source(Obj("FootstepsSource", root.transform));
            jukebox.FootstepsSource.clip = AudioClip.Make("LineFootsteps", 1f);
            jukebox.FootstepsSource.loop = true;
            return root;
        }

        static GameObject JournalistBossMan()
        {
            // The boss man's root holds only its component. Each part built below gets its own
            // Root rather than being parented here, and reaches the game only through the boss
            // field it is stored in.
            GameObject root = Root("JournalistBossMan");
            JournalistBossMan boss = root.AddComponent<JournalistBossMan>();

            GameObject square = Root("JournalistSquare");
            JournalistSquare sq = square.AddComponent<JournalistSquare>();
            // The underlay takes sorting order 5 and the overlay order 6, so the overlay draws
            // over the underlay. Their z offsets of +0.01 and -0.01 put them on either side of the
            // square's centre plane.
            sq.UnderlaySprite = Sprite("Underlay", square.transform, 0, 0, 0.01f, "JournalistSquareUnderlay", 5);
            sq.OverlaySprite = Sprite("Overlay", square.transform, 0, 0, -0.01f, "JournalistSquareOverlay", 6);
            // The chained assignment gives both layers the same 0.96 scale. The same factor recurs
            // in the shredder channels and the paper's BoundsHelper.
            sq.UnderlaySprite.transform.localScale = sq.OverlaySprite.transform.localScale = Vector3.one * 0.96f;
            boss.JournalistSquarePrefab = sq;

            GameObject blotch = Root("JournalistBlotch");
            JournalistBlotch b = blotch.AddComponent<JournalistBlotch>();
            // Orders 20 and 21 put the inner blotch over the outer one, and both over the square's
            // layers at 5 and 6.
            b.OuterSprite = Sprite("OuterSprite", blotch.transform, 0, 0, -0.02f, "JournalistOuterBlotch", 20);
            b.InnerSprite = Sprite("InnerSprite", blotch.transform, 0, 0, -0.03f, "JournalistInnerBlotch", 21);
            b.OuterSprite.transform.localScale = b.InnerSprite.transform.localScale = Vector3.one * 0.8f;
            b.GetParticles = Particles(blotch.transform);
            // The particles are built under the blotch but switched off, so the template starts
            // with no particle object active. The blotch reaches them through GetParticles.
            b.GetParticles.gameObject.SetActive(false);
            boss.JournalistBlotchPrefab = b;

            GameObject prox = Root("JournalistProximityBlotch");
            JournalistProximityBlotch p = prox.AddComponent<JournalistProximityBlotch>();
            // Both halves are children of HalfParent, so moving or scaling HalfParent carries the
            // pair together while the two receivers, parented to the blotch root, stay put.
            p.HalfParent = Obj("HalfParent", prox.transform, 0, 0, -0.02f);
            // The halves sit at x -0.2 and +0.2, and the receivers further out at -0.4 and +0.4.
            // Each pair mirrors the other about the blotch's centre.
            p.FirstProximityHalf = Sprite("FirstProximityHalf", p.HalfParent.transform, -0.2f, 0, 0, "ProximityBlotchLeftSide", 20);
            p.SecondProximityHalf = Sprite("SecondProximityHalf", p.HalfParent.transform, 0.2f, 0, 0, "ProximityBlotchRightSide", 20);
            p.FirstProximityReceiver = Sprite("FirstProximityReceiver", prox.transform, -0.4f, 0, -0.03f, "ProximityReceiverGreen", 21);
            p.SecondProximityReceiver = Sprite("SecondProximityReceiver", prox.transform, 0.4f, 0, -0.03f, "ProximityReceiverGreen", 21);
            p.FirstProximityHalf.transform.localScale = p.SecondProximityHalf.transform.localScale = new Vector3(0.4f, 0.8f, 1);
            p.FirstProximityReceiver.transform.localScale = p.SecondProximityReceiver.transform.localScale = Vector3.one * 0.2f;
            p.GetParticles = Particles(prox.transform);
            p.GetParticles.gameObject.SetActive(false);
            // Two activations, the same as the number of receivers built above.
            p.ActivationsRequired = 2;
            boss.JournalistProximtyBlotchPrefab = p;

            GameObject activator = Root("JournalistActivator");
            JournalistActivator a = activator.AddComponent<JournalistActivator>();
            a.MySprite = Sprite("MySprite", activator.transform, 0, 0, -0.02f, "ProximityActivatorGreen", 20);
            a.MySprite.transform.localScale = Vector3.one * 0.8f;
            boss.JournalistActivatorPrefab = a;

            // Unlike the other parts, the static geometry is not built through Sprite. It is a
            // bare object with a SpriteRenderer and a BoxCollider2D, and the boss stores the
            // JournalistStaticGeom component itself.
            GameObject geom = Root("JournalistStaticGeom");
            geom.AddComponent<SpriteRenderer>().sprite = Placeholder.Sprite("JournalistStaticGeom");
            geom.AddComponent<BoxCollider2D>();
            boss.StaticGeom = geom.AddComponent<JournalistStaticGeom>();

            GameObject shredder = Root("JournalistShredder");
            JournalistShredder s = shredder.AddComponent<JournalistShredder>();
            s.ShredderSprite = Sprite("ShredderSprite", shredder.transform, 0, 0, -0.05f, "ShredderSprite", 40);
            s.ShredderSprite.transform.localScale = Vector3.one * 0.8f;
            boss.ShredderPrefab = s;
            // The chained assignment stores one straight-channel template in both
            // StraightShredderWaypoint and ShredderWaypointPrefab, so the two fields refer to the
            // same object.
            boss.StraightShredderWaypoint = boss.ShredderWaypointPrefab = Waypoint("StraightShredderWaypoint", "HorizontalShredderChannel");
            boss.CornerShredderWaypoint = Waypoint("CornerShredderWaypoint", "CornerShredderChannelBottomLeft");
            boss.TerminalShredderWaypoint = Waypoint("TerminalShredderWaypoint", "TerminalShredderChannelEast");

            GameObject line = Root("JournalistLine");
            JournalistLine l = line.AddComponent<JournalistLine>();
            // The LineRenderer starts green at both ends. The three gradients below are the colour
            // sets the line keeps for green, red and invisible states.
            l.lr = line.AddComponent<LineRenderer>();
            l.lr.startColor = l.lr.endColor = Color.green;
            l.JustGreen = OneColour(Color.green, 1f);
            l.JustRed = OneColour(Color.red, 1f);
            // The colour is white, but with alpha 0 at both keys it never shows.
            l.JustTransparent = OneColour(Color.white, 0f);
            boss.JournalistLinePrefab = l;

            // The paper: the board squares sit over it, 0.28 below its centre; BoundsHelper (hidden) spans the 6x5 grid
            // and keeps the pen's cursor on it.
            GameObject paper = Root("JournalistBasePaper");
            JournalistBasePaper bp = paper.AddComponent<JournalistBasePaper>();
            // The paper, logo and headline step nearer by 0.01 in z each (0.05, 0.04, 0.03), and
            // the paper and logo take orders 1 and 2, so each layer sits over the last.
            bp.PaperSprite = Sprite("PaperSprite", paper.transform, 0, 0, 0.05f, "JournalistPaper", 1);
            bp.PaperSprite.transform.localScale = new Vector3(6.4f, 6.6f, 1);
            bp.PaperNameSprite = Sprite("PaperNameSprite", paper.transform, -1.2f, 2.75f, 0.04f, "DailyTruthLogo", 2);
            bp.PaperNameSprite.transform.localScale = new Vector3(2.4f, 0.5f, 1);
            // The headline starts empty. The I2 Localize component added next on the same object
            // is what lets its text be driven by a localisation term.
            bp.HeadlineText = WorldText("HeadlineText", paper.transform, "", 0, 2.35f, 0.03f);
            bp.HeadlineText.gameObject.AddComponent<Localize>();
            // The helper's scale of 5.76 by 4.8 equals 6 × 0.96 by 5 × 0.96, which is six by five
            // squares at the 0.96 scale given to each square above.
            bp.BoundsHelper = Sprite("BoundsHelper", paper.transform, -0.015f, -0.195f, 0, "BoundsHelper");
            bp.BoundsHelper.transform.localScale = new Vector3(5.76f, 4.8f, 1);
            boss.UpliftPuzzleBase = bp;

            // The pen under the current actor: the pen, the actor's face and the spot to touch, the last two on parents
            // that pulse.
            GameObject pen = Root("JournalistHelperPen");
            JournalistHelperPen hp = pen.AddComponent<JournalistHelperPen>();
            hp.PenSprite = Sprite("PenSprite", pen.transform, 0, 0, -0.1f, "JournalistPen", 60);
            // CharacterIndicator and SpotIndicator are the pulsing parents. The face is 0.5 above
            // the pen, and orders 60, 61 and 62 stack the pen, face and spot in that order. The
            // face is given no art name.
            hp.CharacterSprite = Sprite("CharacterSprite", Obj("CharacterIndicator", pen.transform, 0, 0.5f, -0.1f).transform, 0, 0, 0, null, 61);
            hp.SpotSprite = Sprite("SpotSprite", Obj("SpotIndicator", pen.transform, 0, 0, -0.1f).transform, 0, 0, 0, "PenSpot", 62);
            hp.SpotSprite.transform.localScale = Vector3.one * 0.3f;
            boss.JournalistPen = hp;

            // The actor indicator goes through Once under its own key and is stored as a bare
            // SpriteRenderer with no sprite assigned.
            boss.ActorIndicatorPrefab = Once("ActorIndicator", () => Root("ActorIndicator").AddComponent<SpriteRenderer>());

            // A page of the undo strip: its first child is the date label.
            GameObject pip = Root("JournalistPip", true);
            ((RectTransform)pip.transform).sizeDelta = new Vector2(120, 40);
            // The cast to RectTransform on the line above only succeeds because Root is called
            // with true for this object. The pip is 120 by 40.
            JournalistPipFader fader = pip.AddComponent<JournalistPipFader>();
            fader.TheText = Text("PipDate", pip.transform, "");
            boss.IndicatorPrefab = fader;

            // Tutorial builds the tutorial object, and the lambda stores the finger sprite it is
            // given into the tutorial's FingerSprite. GetComponent then takes the JournoTutorial1
            // component back off the returned object.
            boss.JournalistTutor1Prefab = Tutorial<JournoTutorial1>("JournoTutor1", (t, finger) => t.FingerSprite = finger).GetComponent<JournoTutorial1>();
            // Only the boss root is returned. Every other template built here is reachable only
            // through the boss's fields.
            return root;
        }

        /// <summary>A shredder's channel piece: the channel sprite (named after its kind, as the shredder tells a terminal by
        /// that name) and its eight animation frames.</summary>
        static JournalistShredderWaypoint Waypoint(string name, string sprite)
        {
            GameObject root = Root(name);
            JournalistShredderWaypoint w = root.AddComponent<JournalistShredderWaypoint>();
            // The child's name comes from the waypoint name: "StraightShredderWaypoint" becomes
            // "StraightChannel", "CornerShredderWaypoint" becomes "CornerChannel" and
            // "TerminalShredderWaypoint" becomes "TerminalChannel". The 0.96 scale matches the
            // board squares.
            w.ChannelSprite = Sprite(name.Replace("ShredderWaypoint", "Channel"), root.transform, 0, 0, 0.005f, sprite, 10);
            w.ChannelSprite.transform.localScale = Vector3.one * 0.96f;
            w.clips = new Sprite[8];
            // The eight frames are named after the channel sprite, for example
            // "HorizontalShredderChannelFrame0" through "HorizontalShredderChannelFrame7".
            for (int i = 0; i < w.clips.Length; i++) w.clips[i] = Placeholder.Sprite(sprite + "Frame" + i);
            // The Animation component is added with no clips of its own.
            w.anim = root.AddComponent<Animation>();
            return w;
        }

        static Gradient OneColour(Color c, float alpha)
        {
            var g = new Gradient();
            // Both colour keys and both alpha keys repeat the same values at 0 and 1, so the
            // gradient is flat. For example, OneColour(Color.red, 1f) gives opaque red at every
            // point along the line.
            g.SetKeys(new[] { new GradientColorKey(c, 0f), new GradientColorKey(c, 1f) }, new[] { new GradientAlphaKey(alpha, 0f), new GradientAlphaKey(alpha, 1f) });
            return g;
        }
    }
}
