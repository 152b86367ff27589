// The Jailer's prefabs, built once per run as inactive templates with blank art and registered where the game loads them
// from Resources: the Jailer diorama (with its transition controller), its jukebox and its boss man with the field's tile,
// pentomino, plow block, crop and water point prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using static Host.Build;
using static Host.Prefabs;

namespace Host
{
    public static partial class DioramaPrefabs
    {
        static partial void RegisterJailer()
        {
            Placeholder.RegisterResource("Dioramas/Jailer", Once("Dioramas/Jailer", JailerDiorama));
            Placeholder.RegisterResource("JailerJukebox", Once("JailerJukebox", JailerJukebox));
            Placeholder.RegisterResource("BossMen/JailerBossMan", Once("BossMen/JailerBossMan", JailerBossMan));
        }

        /// <summary>The diorama: one blank sprite per name in Data/JailerDiorama.txt, and the transition controller with the
        /// explosion that the prison and bedroom backs burst in with.</summary>
        static GameObject JailerDiorama()
        {
            GameObject root = Diorama(DioramaType.Jailer);
            root.AddComponent<JailerTransitionController>().LowerBedroomExplodePrefab = Once("JailerExplosion", () =>
            {
                GameObject p = Root("JailerExplosion");
                p.AddComponent<ParticleSystem>();
                return p;
            });
            return root;
        }

        static GameObject JailerJukebox()
        {
            GameObject root = Root("JailerJukebox");
            JailerJukebox jukebox = root.AddComponent<JailerJukebox>();
            jukebox.HappyTrack = AudioClip.Make("JailerHappyTrack", 120f);
            jukebox.BadTrack = AudioClip.Make("JailerBadTrack", 120f);
            jukebox.GrowClips = Clips("JailerCropGrow", 3);
            jukebox.ChompClips = Clips("JailerChomp", 3);
            jukebox.WaterClips = Clips("JailerWater", 3);
            return root;
        }

        static List<AudioClip> Clips(string name, int count)
        {
            var clips = new List<AudioClip>();
            for (int i = 1; i <= count; i++) clips.Add(AudioClip.Make(name + i, 1f));
            return clips;
        }

        static GameObject JailerBossMan()
        {
            GameObject root = Root("JailerBossMan");
            JailerBossMan boss = root.AddComponent<JailerBossMan>();
            boss.JailerFullBlockTile = FieldTile("JailerFullBlockTile");
            boss.JailerFullAvailableTile = FieldTile("JailerFullAvailableTile");
            boss.JailerPlowBlock = PlowBlock();
            boss.JailerPentominoPrefab = Pentomino();
            boss.JailerFlowers = Crop();

            // A water point: its sprite, and the plow block that path finding treats as a source or sink.
            GameObject water = Root("JailerWaterPoint");
            boss.WaterPointPrefab = water.AddComponent<SpriteRenderer>();
            boss.WaterPointPrefab.sprite = Placeholder.Sprite("WaterDrop");
            water.AddComponent<PentominoPlowBlock>();
            return root;
        }

        /// <summary>A field square. The controller scales each by 3, so its art is a third of a tile.</summary>
        static JailerBaseTile FieldTile(string name)
        {
            GameObject root = Root(name);
            JailerBaseTile tile = root.AddComponent<JailerBaseTile>();
            tile.MySprite = Sprite("TileSprite", root.transform, 0, 0, 0, name, 1);
            tile.MySprite.transform.localScale = Vector3.one * JailerPentomino.UnscaledTileSize;
            return tile;
        }

        /// <summary>One cell of a pentomino: the unplowed square over the plowed channel, a cell apart at the palette's scale.</summary>
        static PentominoPlowBlock PlowBlock()
        {
            GameObject root = Root("JailerPlowBlock");
            PentominoPlowBlock block = root.AddComponent<PentominoPlowBlock>();
            block.PlowBlock = Sprite("PlowBlock", root.transform, 0, 0, 0, "SquareBlockPlowed", 7);
            block.FullBlock = Sprite("FullBlock", root.transform, 0, 0, -0.01f, "SquareBlockUnpicked", 8);
            block.PlowBlock.transform.localScale = block.FullBlock.transform.localScale = Vector3.one * JailerPentomino.UnscaledTileSize;
            return block;
        }

        /// <summary>A pentomino: the block parent (grown 3 times while held or locked in) with the rotating shape and the
        /// bottom-left anchor the field measures from, and the character that is picked up by its trigger.</summary>
        static JailerPentomino Pentomino()
        {
            GameObject root = Root("JailerPentomino");
            JailerPentomino pent = root.AddComponent<JailerPentomino>();
            pent.BlockParent = Obj("BlockParent", root.transform);
            pent.RotationParent = Obj("RotationParent", pent.BlockParent.transform).transform;
            pent.BlockRenderer = Sprite("BlockRenderer", pent.RotationParent, sprite: "PentominoBlock", order: 6);
            pent.BottomLeftAnchor = Obj("BottomLeftAnchor", pent.BlockParent.transform);
            // The portrait rests at scale 4 (the size its swell returns to); its trigger is one world unit square.
            pent.CharacterRenderer = Sprite("Character", root.transform, 0, 0, -0.1f, "JailerPortrait", 20);
            pent.CharacterRenderer.transform.localScale = new Vector3(4, 4, 1);
            BoxCollider2D trigger = pent.CharacterRenderer.gameObject.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = Vector2.one / 4f;
            pent.CharacterTriggerCollider = trigger;
            pent.CharacterRenderer.gameObject.AddComponent<JailerManipReferer>().Referee = pent;
            return pent;
        }

        /// <summary>The crop that grows on a cell at victory: an animator whose clips the food block overrides.</summary>
        static JailerGrowingFoodBlock Crop()
        {
            GameObject root = Root("JailerFlowers");
            JailerGrowingFoodBlock crop = root.AddComponent<JailerGrowingFoodBlock>();
            crop.TheSprite = root.AddComponent<SpriteRenderer>();
            crop.TheSprite.sprite = Placeholder.Sprite("JailerFlowers");
            crop.TheSprite.sortingOrder = 9;
            AnimationClip Clip(string name) => new AnimationClip { name = name };
            crop.FlowersFullAnimation = Clip("FlowersFull");
            crop.FlowersTopRightAnimation = Clip("FlowersTopRight");
            crop.FlowersBottomRightAnimation = Clip("FlowersBottomRight");
            crop.FlowersBottomLeftAnimation = Clip("FlowersBottomLeft");
            crop.FlowersTopLeftAnimation = Clip("FlowersTopLeft");
            crop.WheatFullAnimation = Clip("WheatFull");
            crop.WheatTopRightAnimation = Clip("WheatTopRight");
            crop.WheatBottomRightAnimation = Clip("WheatBottomRight");
            crop.WheatBottomLeftAnimation = Clip("WheatBottomLeft");
            crop.WheatTopLeftAnimation = Clip("WheatTopLeft");
            crop.AnimatorController = root.AddComponent<Animator>();
            crop.AnimatorController.runtimeAnimatorController = new RuntimeAnimatorController(crop.FlowersFullAnimation);
            crop.AnimatorController.enabled = false;
            return crop;
        }
    }
}
