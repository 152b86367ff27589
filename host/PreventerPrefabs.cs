// The Preventer story's prefabs, built once per run as inactive templates with blank art and registered where the game
// loads them from Resources: the Preventer diorama, its jukebox and NewPreventerBossMan with the spell board's block,
// scroll, caster, spell button, targetter, wall, portal, flash, text, pip, particle and tutorial prefabs.
using System;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static partial class DioramaPrefabs
    {
        /// <summary>
        /// Each Once key equals the resource path it is registered under, so calling this again in
        /// the same run registers the cached objects rather than building new ones.
        /// </summary>
        static partial void RegisterPreventer()
        {
            Placeholder.RegisterResource("Dioramas/Preventer", Once("Dioramas/Preventer", PreventerDiorama));
            Placeholder.RegisterResource("PreventerJukebox", Once("PreventerJukebox", PreventerJukebox));
            Placeholder.RegisterResource("BossMen/NewPreventerBossMan", Once("BossMen/NewPreventerBossMan", NewPreventerBossMan));
        }

        /// <summary>The diorama: one blank sprite per name in Data/PreventerDiorama.txt, all shown until the stage setters hide them.</summary>
        static GameObject PreventerDiorama() => Diorama(DioramaType.Preventer);

        /// <summary>
        /// Gives the jukebox its two tracks, each a clip made under its own name.
        /// </summary>
        static GameObject PreventerJukebox()
        {
            GameObject root = Root("PreventerJukebox");
            PreventerJukebox jukebox = root.AddComponent<PreventerJukebox>();
            jukebox.HappyTrack = AudioClip.Make("PreventerHappyTrack", 120f);
            jukebox.BadTrack = AudioClip.Make("PreventerBadTrack", 120f);
            return root;
        }

        /// <summary>
        /// Each sub-template below gets its own Root outside the scenes instead of being a child of
        /// the boss root, and the boss reaches them only through its fields.
        /// </summary>
        static GameObject NewPreventerBossMan()
        {
            GameObject root = Root("NewPreventerBossMan");
            NewPreventerBossMan boss = root.AddComponent<NewPreventerBossMan>();
            // Each particle field gets a separate bare ParticleSystem on a root named after the
            // field.
            boss.CrystalBallParticles = ParticlePrefab("CrystalBallParticles");
            boss.CrystalBallPhotoObscurer = ParticlePrefab("CrystalBallPhotoObscurer");
            boss.PreventerBurnParticles = ParticlePrefab("PreventerBurnParticles");
            boss.PreventerBoilParticles = ParticlePrefab("PreventerBoilParticles");
            boss.PreventerMeltParticles = ParticlePrefab("PreventerMeltParticles");
            boss.PreventerGrowParticles = ParticlePrefab("PreventerGrowParticles");
            boss.PreventerLoveParticles = ParticlePrefab("PreventerLoveParticles");
            boss.PreventLeafSpreadParticles = ParticlePrefab("PreventLeafSpreadParticles");
            boss.PreventerBackgroundParticles = ParticlePrefab("PreventerBackgroundParticles");
            // The puzzle base and scroll back sort at 0, and the touchdown effect at 5 draws above
            // them.
            boss.PreventerPuzzleBase = SpritePrefab("PreventerPuzzleBase", 0);
            boss.MagicScrollBack = SpritePrefab("MagicScrollBack", 0);
            boss.PreventerTouchdownEffect = SpritePrefab("PreventerTouchdownEffect", 5);

            // A block: the component at the root, its art a child scaled by 3 when the block is made.
            GameObject block = Root("PreventerBlock");
            boss.BlockPrefab = block.AddComponent<PreventerBlock>();
            // The block's default art is the sprite named BlockTypeNotFound, until a block type
            // sets its own.
            boss.BlockPrefab.BlockSprite = Sprite("BlockSprite", block.transform, sprite: "BlockTypeNotFound", order: 0);
            boss.BlockPrefab.BlockSprite.transform.localScale = Vector3.one * 3f;

            // A spell button: the icon over a collider the finger picks, and the cost pips it adds as children.
            GameObject spell = Root("PreventerSpellButton");
            boss.SpellButtonPrefab = spell.AddComponent<PreventerSpellButton>();
            boss.SpellButtonPrefab.SpellSprite = Sprite("SpellSprite", spell.transform, 0, 0, -0.01f, "PreventerFireBlock", 20);
            boss.SpellButtonPrefab.SpellSprite.transform.localScale = Vector3.one * 0.3f;
            // The collider sits on the root rather than on the icon child, so a pick hits the
            // object that carries the PreventerSpellButton component.
            spell.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);

            GameObject caster = Root("PreventerMagicScrollCaster");
            boss.MagicScrollCasterPrefab = caster.AddComponent<PreventerMagicScrollCaster>();
            // The caster portrait is moved 0.3 to the left of the caster's origin and halved in
            // size.
            boss.MagicScrollCasterPrefab.CasterSprite = Sprite("CasterSprite", caster.transform, -0.3f, 0, 0, "PreventerJewelPortrait", 15);
            boss.MagicScrollCasterPrefab.CasterSprite.transform.localScale = Vector3.one * 0.5f;

            GameObject targetter = Root("PreventerGridTargetter");
            boss.TargetterPrefab = targetter.AddComponent<PreventerGridTargetter>();
            boss.TargetterPrefab.TargetSprite = Sprite("TargetSprite", targetter.transform, 0, 0, -0.05f, "PreventerTargetter", 30);

            GameObject wall = Root("PreventerSplitter");
            boss.PreventerSplitter = wall.AddComponent<PuzzleWall>();
            // Unlike the other templates, the wall's renderer is on the root itself, not on a
            // child.
            boss.PreventerSplitter.WallSprite = wall.AddComponent<SpriteRenderer>();
            boss.PreventerSplitter.WallSprite.sprite = Placeholder.Sprite("PreventerRowSplitterHorizontal");

            GameObject portal = Root("PreventerPortalOutfall");
            boss.PreveterPortalOutfallPrefab = portal.AddComponent<PreventerPortalOutfall>();
            // No field keeps this sprite; it can only be reached as the portal's child, and
            // sorting order -10 draws it under order-0 sprites on the same layer.
            Sprite("PortalSprite", portal.transform, 0, 0, 0.01f, "PreventerPortalOutfall", -10).transform.localScale = Vector3.one / 3f;

            GameObject text = Root("PreventerCombineTextMesh");
            boss.PreventerCombineTextMesh = text.AddComponent<TextMeshPro>();
            // The combine text template carries TextMeshPro and Bouncedown together on one root.
            text.AddComponent<Bouncedown>();

            GameObject flash = Root("PreventerBasicFlash");
            boss.PreventerBasicFlashPrefab = flash.AddComponent<PreventerBasicFlash>();
            boss.PreventerBasicFlashPrefab.FlashSprite = Sprite("FlashSprite", flash.transform, 0, 0, -0.1f, "SingleColor", 50);

            // A UI pip: the 30 by 30 image is the first and only child of the 40 by 40 root.
            GameObject pip = Root("PreventerSnapshotPip", true);
            ((RectTransform)pip.transform).sizeDelta = new Vector2(40, 40);
            Image("PipImage", pip.transform, 0, 0, 30, 30);
            boss.IndicatorPrefab = pip;

            GameObject tutorial1 = Root("PreventerTutorial1");
            boss.PreventerTutorial1 = tutorial1.AddComponent<PreventerTutorial1>();
            // The finger sorts at 250, above the square at 240, and sits in front of it at z -1
            // against -0.5.
            boss.PreventerTutorial1.FingerSprite = Sprite("Finger", tutorial1.transform, 0, 0, -1, "TapFingerNotifier", 250);
            boss.PreventerTutorial1.SquareSprite = Sprite("Square", tutorial1.transform, 0, 0, -0.5f, "PreventerTutorialSquare", 240);
            GameObject tutorial2 = Root("PreventerTutorial2");
            boss.PreventerTutorial2 = tutorial2.AddComponent<PreventerTutorial2>();
            boss.PreventerTutorial2.FingerSprite = Sprite("Finger", tutorial2.transform, 0, 0, -1, "TapFingerNotifier", 250);
            return root;
        }

        /// <summary>
        /// Builds a bare particle system on its own root, with no renderer settings changed.
        /// </summary>
        static ParticleSystem ParticlePrefab(string name) => Root(name).AddComponent<ParticleSystem>();

        /// <summary>
        /// Works like SpriteTemplate, with a sorting order added on top.
        /// </summary>
        static SpriteRenderer SpritePrefab(string name, int order)
        {
            SpriteRenderer sr = Root(name).AddComponent<SpriteRenderer>();
            sr.sprite = Placeholder.Sprite(name);
            sr.sortingOrder = order;
            return sr;
        }
    }
}
