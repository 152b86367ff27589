/*
 * Builds the twenty-one puzzle definitions of the athlete story and registers a loader for each
 * one. Init stores each Load method in DefinitionLookup under keys 0 to 20. Each loader builds a
 * new AthletePuzzleDefinition whose PuzzleIndex is its key plus one. A loader fills paired
 * narration texts and clips, a photo sprite name, a riddle, the board pieces, the characters,
 * optional upgrade events, LUT actions and linked-puzzle groups, and then one or more
 * ScrollMatcherPositions paths. Loaders share no fields and touch only locals and new objects, and
 * Get finds the provider in the scene and caches it in a public static field.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Derives from DefinitionProviderBase, which supplies the DefinitionLookup table that Init fills;
/// the static Get at the end returns a cached scene instance.
/// </summary>
public class AthleteDefinitionProvider : DefinitionProviderBase
{
	/// <summary>
	/// Binds keys 0 to 20 to the loaders in story order. Each key is one less than the PuzzleIndex
	/// its loader writes: key 18 maps to LoadNineteenEnder1, which sets PuzzleIndex 19. Method
	/// groups are stored rather than their results, so no definition is built here. This override
	/// does not call base.Init.
	/// </summary>
	public override void Init()
	{
		DefinitionLookup[0] = LoadOne;
		DefinitionLookup[1] = LoadTwo;
		DefinitionLookup[2] = LoadThree;
		DefinitionLookup[3] = LoadFour;
		DefinitionLookup[4] = LoadFive;
		DefinitionLookup[5] = LoadSix;
		DefinitionLookup[6] = LoadSeven;
		DefinitionLookup[7] = LoadEight;
		DefinitionLookup[8] = LoadNine;
		DefinitionLookup[9] = LoadTen;
		DefinitionLookup[10] = LoadEleven;
		DefinitionLookup[11] = LoadTwelve;
		DefinitionLookup[12] = LoadThirteen;
		DefinitionLookup[13] = LoadFourteen;
		DefinitionLookup[14] = LoadFifteen;
		DefinitionLookup[15] = LoadSixteen;
		DefinitionLookup[16] = LoadSeventeen;
		DefinitionLookup[17] = LoadEighteen;
		// Keys 18 to 20 hold the three ending puzzles. They reuse LoadTwo's narration, clip,
		// photo, riddle and search-box values but lay out their own boards.
		DefinitionLookup[18] = LoadNineteenEnder1;
		DefinitionLookup[19] = LoadTwentyEnder2;
		DefinitionLookup[20] = LoadTwentyOneEnder3;
	}
	/// <summary>
	/// First puzzle: one launcher, one pool, one character and one scroll path. It is the smallest
	/// definition here and shows the shape the other loaders follow.
	/// </summary>
	public AthletePuzzleDefinition LoadOne()
	{
		// Each call builds a new definition object rather than returning a cached one.
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		// PuzzleIndex counts from 1 while DefinitionLookup keys count from 0, so this loader sits
		// under key 0.
		def.PuzzleIndex = 1;
		// NarrationTexts and NarrationClips are filled by alternating Adds, so entry i of one list
		// pairs with entry i of the other. Here index 0 pairs the first sentence with
		// AthleteNarration01 and index 1 pairs the second with AthleteNarration02. Adding to only
		// one list shifts every later pair. Clip names run in order from AthleteNarration01 to
		// AthleteNarration40 across LoadOne through LoadEighteen.
		def.NarrationTexts.Add("I started diving when I was really young.");
		def.NarrationClips.Add("AthleteNarration01");
		def.NarrationTexts.Add("By 17 I was accepted onto the GBU team.");
		def.NarrationClips.Add("AthleteNarration02");
		def.RealPhotoSpriteName = "AthleteFinalPhoto1";
		// RiddleText goes with RiddleLocation, a Vector3 whose z is 0 in every loader. Across all
		// loaders, x ranges from -2.4 to 2.7 and y from -4.6 to 3.5.
		def.RiddleText = "Changing Room Door";
		def.RiddleLocation = new Vector3(-0.16f, -0.3f, 0.0f);
		// Pieces are collected in a local list and attached through the PuzzlePieces assignment
		// once the list is complete. The definition then holds this same list object, since List
		// is a reference type.
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		// Each constructor call takes two ints, then a piece type, four floats and a string. The
		// two ints use the same coordinate space as the scroll paths: this launcher sits at (8,
		// 8), where the path below ends. Every StandardPool in this class passes -1, -1, 0, 0 and
		// an empty string. StaticGeom pieces use the string for a name such as AthleteShortSingle,
		// AthleteFourRounder, AthleteCup or AthleteBottomRounder.
		existingList.Add(new AthletePuzzlePiece(8, 8, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.25f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(22, 8, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// Characters use an object initializer, so any member not named keeps its default;
		// FrictionLevel and ReplaceMode differ only where listed. In every loader the Order values
		// of its characters are 1 to n, each used once, whatever their position in the list.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 6.8f, StartPower = 0.2f, Location = new Tuple<int, int>(16, 16), Order = 1});
		def.PuzzlePieces = existingList;
		// ScrollMatcherPositions is a list of paths, each a list of IntVector2 cells. Every path
		// in this class starts at y = 0, often as two stacked cells (x, 0) and (x, 1). In LoadOne
		// through LoadFive the single path ends on the BallLauncher's cell; here it runs from (8,
		// 0) round to the launcher at (8, 8).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 1),
			new IntVector2(7, 2),
			new IntVector2(4, 2),
			new IntVector2(2, 4),
			new IntVector2(2, 5),
			new IntVector2(4, 7),
			new IntVector2(7, 7),
			new IntVector2(8, 8)
		});
		return def;
	}
	/// <summary>
	/// Adds a StaticBouncer and the first UpgradeEvents list. The three ending loaders copy this
	/// method's narration text, clip, photo, riddle text, riddle location and search box unchanged.
	/// </summary>
	public AthletePuzzleDefinition LoadTwo()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 2;
		def.NarrationTexts.Add("Hah. I remember this one. It was my personal best - 7.1");
		def.NarrationClips.Add("AthleteNarration03");
		def.RealPhotoSpriteName = "AthleteFinalPhoto2";
		def.RiddleText = "Jane";
		def.RiddleLocation = new Vector3(-0.372f, -1.027f, 0.0f);
		// SearchBoxX and SearchBoxY are set only in some loaders; the rest keep
		// AthletePuzzleDefinition's defaults.
		def.SearchBoxX = 1.5f;
		def.SearchBoxY = 2.5f;
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(12, 10, AthletePieceType.BallLauncher, 360.0f, 90.0f, 0.9166f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(7, 20, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(22, 15, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.1f, StartPower = 0.1f, Location = new Tuple<int, int>(16, 24), Order = 1});
		// UpgradeEvents is given a new list rather than added to. Each event pairs a character
		// with a value, here Jane with 0.3, above her StartPower of 0.1. In every loader, each
		// character's event values rise in listed order, and none is below that character's
		// StartPower.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.3f)
		};
		def.PuzzlePieces = existingList;
		// One path: (8, 0) and (8, 1), then a 45-degree run to (12, 5), since x and y both grow by
		// 4, and straight down to the launcher at (12, 10).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 1),
			new IntVector2(12, 5),
			new IntVector2(12, 10)
		});
		return def;
	}
	/// <summary>
	/// First puzzle with two characters. Jane and Claire share StartPower 0.24 but differ in
	/// GetScore, 7.3 and 6.1, and in Order, 1 and 2.
	/// </summary>
	public AthletePuzzleDefinition LoadThree()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 3;
		def.NarrationTexts.Add("I guess I was even a minor celebrity for some people.");
		def.NarrationClips.Add("AthleteNarration04");
		def.RealPhotoSpriteName = "AthleteFinalPhoto3";
		def.RiddleText = "Top Score";
		def.RiddleLocation = new Vector3(1.92f, 1.48f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(12, 6, AthletePieceType.BallLauncher, 0.0f, 180.0f, 0.458333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(26, 6, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(4, 16, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.3f, StartPower = 0.24f, Location = new Tuple<int, int>(18, 21), Order = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 6.1f, StartPower = 0.24f, Location = new Tuple<int, int>(20, 16), Order = 2});
		// One event per character: Jane's 0.32 and Claire's 0.26 both exceed their shared
		// StartPower of 0.24.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.32f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.26f)
		};
		// The path opens like LoadTwo's path up to (12, 5) but stops at (12, 6), where the
		// launcher sits in this puzzle.
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 1),
			new IntVector2(12, 5),
			new IntVector2(12, 6)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Six identical AthleteShortSingle walls stand in two staggered columns. Column x = 13 has
	/// walls at y 28, 18 and 8, and column x = 17 at y 23, 13 and 3, so each column steps by 10 and
	/// the two are offset by 5.
	/// </summary>
	public AthletePuzzleDefinition LoadFour()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 4;
		def.NarrationTexts.Add("But then we started to slip down the scoreboard...");
		def.NarrationClips.Add("AthleteNarration05");
		def.NarrationTexts.Add("all of a sudden we weren't even making the podium.");
		def.NarrationClips.Add("AthleteNarration06");
		def.RealPhotoSpriteName = "AthleteFinalPhoto4";
		def.RiddleText = "Long Way Down";
		def.RiddleLocation = new Vector3(-0.75f, 0.43f, 0.0f);
		def.SearchBoxX = 1.5f;
		def.SearchBoxY = 2.0f;
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(2, 24, AthletePieceType.BallLauncher, 270.0f, 180.0f, 0.2916f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(25, 3, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(13, 28, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(13, 18, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(13, 8, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(17, 23, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(17, 13, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(17, 3, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteShortSingle"));
		// Claire and Cynthia share the cell (20, 16). Order runs 3, 2, 1 in list order, so list
		// position and Order are reversed here. Cynthia first appears in this puzzle and has no
		// upgrade event in it.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.5f, StartPower = 0.32f, Location = new Tuple<int, int>(20, 10), Order = 3});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 6.3f, StartPower = 0.15f, Location = new Tuple<int, int>(20, 16), Order = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 6.2f, StartPower = 0.21f, Location = new Tuple<int, int>(20, 16), Order = 1});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.36f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.17f)
		};
		// The path leaves (8, 1) diagonally to (5, 4), runs down to (5, 13), crosses diagonally to
		// (1, 17), runs down to (1, 23) and ends at the launcher at (2, 24).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 1),
			new IntVector2(5, 4),
			new IntVector2(5, 13),
			new IntVector2(1, 17),
			new IntVector2(1, 23),
			new IntVector2(2, 24)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Three narration pairs and a pair of AthleteFourRounder pieces on opposite edges of the
	/// board, at x = 0 and x = 31.
	/// </summary>
	public AthletePuzzleDefinition LoadFive()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 5;
		def.NarrationTexts.Add("But Claire and Cynthia managed to pull it back.");
		def.NarrationClips.Add("AthleteNarration07");
		def.NarrationTexts.Add("Claire got an 8.5!");
		def.NarrationClips.Add("AthleteNarration08");
		def.NarrationTexts.Add("Amazing!");
		def.NarrationClips.Add("AthleteNarration09");
		def.RealPhotoSpriteName = "AthleteFinalPhoto5";
		def.RiddleText = "Chef's Spaghetti";
		def.RiddleLocation = new Vector3(-0.1f, -4.4f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(16, 29, AthletePieceType.BallLauncher, 180.0f, 180.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(16, 3, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(0, 11, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteFourRounder"));
		// The right-hand FourRounder passes 90 and -1 as its first two floats, while the left one
		// at x = 0 passes 0 and 0.
		existingList.Add(new AthletePuzzlePiece(31, 15, AthletePieceType.StaticGeom, 90.0f, -1.0f, 0.0f, 0.0f, "AthleteFourRounder"));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.5f, StartPower = 0.32f, Location = new Tuple<int, int>(26, 26), Order = 1});
		// Only Claire gets FrictionLevel 2; the others keep the default. Her GetScore of 8.5 is
		// the score quoted in the narration above. Listed second, she has Order 3.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 8.5f, StartPower = 0.3f, Location = new Tuple<int, int>(13, 20), Order = 3, FrictionLevel = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 8.2f, StartPower = 0.3f, Location = new Tuple<int, int>(2, 17), Order = 2});
		// One character's events need not be next to each other. Claire's 0.36 and Cynthia's 0.38
		// are interleaved before Claire's 0.42 and 0.45, and Claire's values still rise from her
		// StartPower of 0.3.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.36f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.38f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.42f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.45f)
		};
		// Ten cells: down from (8, 0) to (6, 30), along the bottom to (14, 31), then up to the
		// launcher at (16, 29).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 1),
			new IntVector2(8, 9),
			new IntVector2(10, 11),
			new IntVector2(10, 14),
			new IntVector2(6, 18),
			new IntVector2(6, 30),
			new IntVector2(7, 31),
			new IntVector2(14, 31),
			new IntVector2(16, 29)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// First of the linked pair 6 and 7. It is the first loader with a LutAction and a
	/// RotationControlledPaddle, and the first with two scroll paths.
	/// </summary>
	public AthletePuzzleDefinition LoadSix()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 6;
		def.NarrationTexts.Add("A big event was coming up.");
		def.NarrationClips.Add("AthleteNarration10");
		def.NarrationTexts.Add("The qualifiers for The International.");
		def.NarrationClips.Add("AthleteNarration11");
		def.NarrationTexts.Add("I trained through the night.");
		def.NarrationClips.Add("AthleteNarration12");
		def.RealPhotoSpriteName = "AthleteFinalPhoto6";
		def.RiddleText = "Red Shirt";
		def.RiddleLocation = new Vector3(-2.35f, 0.83f, 0.0f);
		def.SearchBoxX = 2.4f;
		def.SearchBoxY = 2.8f;
		// LinkedPuzzles holds PuzzleIndex values, not DefinitionLookup keys, and includes this
		// puzzle itself. LoadSeven holds the same {6, 7}, so a change to a group has to be
		// repeated in every member.
		def.LinkedPuzzles = new List<int>()
		{
			6,
			7
		};
		// LutAction is stored as a delegate, so nothing happens while the definition is built. The
		// lambda captures no locals and looks up LutController.Get() each time it runs.
		def.LutAction = delegate(bool instant)
		{
			// instant chooses the third CrossFadeLut argument: 0.01 when true and 3.0 otherwise.
			// LoadSeven and LoadEight repeat this pattern with other LUT names, passing 0.5 where
			// this one passes 1.0.
			float delay = instant ? 0.01f : 3.0f;
			LutController.Get().CrossFadeLut("LUTAC_Day_Nighttime2", 1.0f, delay);
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(2, 15, AthletePieceType.BallLauncher, 270.0f, 180.0f, 0.95833f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(26, 14, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// This paddle passes -25 and 50 as its first two floats. The same pair recurs on later
		// paddles and on several Gravzone and StaticBouncer pieces.
		existingList.Add(new AthletePuzzlePiece(16, 8, AthletePieceType.RotationControlledPaddle, -25.0f, 50.0f, 0.0f, 0.0f, string.Empty));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.3f, StartPower = 0.32f, Location = new Tuple<int, int>(22, 25), Order = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 8.6f, StartPower = 0.4f, Location = new Tuple<int, int>(21, 13), Order = 3, FrictionLevel = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 8.4f, StartPower = 0.36f, Location = new Tuple<int, int>(7, 28), Order = 2});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.48f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.4f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.52f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.45f)
		};
		// First path: (6, 0) to (6, 1), diagonally to (1, 6), down to (1, 12), then (2, 13) and
		// (2, 14), one cell above the launcher at (2, 15).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(6, 0),
			new IntVector2(6, 1),
			new IntVector2(1, 6),
			new IntVector2(1, 12),
			new IntVector2(2, 13),
			new IntVector2(2, 14)
		});
		// Second path: straight down column 16 from (16, 0) to the paddle at (16, 8).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(16, 0),
			new IntVector2(16, 1),
			new IntVector2(16, 7),
			new IntVector2(16, 8)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Second of the linked pair 6 and 7. Its three paths each end on a piece: the paddle at (6,
	/// 8), the launcher at (15, 30) and the paddle at (24, 8).
	/// </summary>
	public AthletePuzzleDefinition LoadSeven()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 7;
		def.NarrationTexts.Add("When the day arrived, I was ready.");
		def.NarrationClips.Add("AthleteNarration13");
		def.RealPhotoSpriteName = "AthleteFinalPhoto6b";
		def.RiddleText = "Number 1";
		def.RiddleLocation = new Vector3(-1.85f, -1.1f, 0.0f);
		// Same instant-to-delay rule as LoadSix, with a different LUT name and 0.5 as the second
		// argument.
		def.LutAction = delegate(bool instant)
		{
			float delay = instant ? 0.01f : 3.0f;
			LutController.Get().CrossFadeLut("LUTAC_Day_midday", 0.5f, delay);
		};
		// Same {6, 7} group as LoadSix, including this puzzle's own index 7.
		def.LinkedPuzzles = new List<int>()
		{
			6,
			7
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(15, 12, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// The two paddles mirror each other across the board: (6, 8) at -225 and (24, 8) at -45,
		// which differ by 180. Both pass 90 and 0.5 as the next two floats.
		existingList.Add(new AthletePuzzlePiece(6, 8, AthletePieceType.RotationControlledPaddle, -225.0f, 90.0f, 0.5f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 30, AthletePieceType.BallLauncher, 180.0f, 180.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(24, 8, AthletePieceType.RotationControlledPaddle, -45.0f, 90.0f, 0.5f, 0.0f, string.Empty));
		// AllJaneOverride is set to true only in this loader.
		def.AllJaneOverride = true;
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.6f, StartPower = 0.36f, Location = new Tuple<int, int>(7, 26), Order = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 7.8f, StartPower = 0.36f, Location = new Tuple<int, int>(22, 25), Order = 2});
		// Cynthia is listed last, yet she has Order 3, FrictionLevel 2, the highest StartPower,
		// 0.45, and the highest GetScore, 8.0.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 8.0f, StartPower = 0.45f, Location = new Tuple<int, int>(15, 9), Order = 3, FrictionLevel = 2});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.45f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.48f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.5f)
		};
		def.PuzzlePieces = existingList;
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 1),
			new IntVector2(6, 4),
			new IntVector2(6, 8)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 1),
			new IntVector2(15, 5),
			new IntVector2(15, 30)
		});
		// The third path is the longest of the three: eight cells from (19, 0), over to (25, 3)
		// and (26, 5), then back to the paddle at (24, 8).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(21, 3),
			new IntVector2(25, 3),
			new IntVector2(26, 4),
			new IntVector2(26, 5),
			new IntVector2(24, 7),
			new IntVector2(24, 8)
		});
		return def;
	}
	/// <summary>
	/// Single-character puzzle with a LutAction and three paths. Jane's GetScore of 8.2 is the
	/// score quoted in its narration.
	/// </summary>
	public AthletePuzzleDefinition LoadEight()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 8;
		def.NarrationTexts.Add("I scored 8.2, my best dive ever.");
		def.NarrationClips.Add("AthleteNarration14");
		def.RealPhotoSpriteName = "AthleteFinalPhoto7a";
		def.RiddleText = "Shampoo";
		def.RiddleLocation = new Vector3(0.83f, -1.72f, 0.0f);
		// Same instant-to-delay rule as LoadSix and LoadSeven, with 0.5 as the second CrossFadeLut
		// argument.
		def.LutAction = delegate(bool instant)
		{
			float delay = instant ? 0.01f : 3.0f;
			LutController.Get().CrossFadeLut("null", 0.5f, delay);
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(26, 5, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// The StaticBouncers at (4, 20) and (4, 10) and the paddles at (14, 5) and (25, 15) all
		// pass -45, 90 and 1.0.
		existingList.Add(new AthletePuzzlePiece(4, 20, AthletePieceType.StaticBouncer, -45.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(30, 30, AthletePieceType.BallLauncher, 180.0f, 90.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(14, 5, AthletePieceType.RotationControlledPaddle, -45.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(25, 15, AthletePieceType.RotationControlledPaddle, -45.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(4, 10, AthletePieceType.StaticBouncer, -45.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		// The only character. She has FrictionLevel 2 and one upgrade event at 0.44, above her
		// StartPower of 0.38.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 8.2f, StartPower = 0.38f, Location = new Tuple<int, int>(7, 28), Order = 1, FrictionLevel = 2});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.44f)
		};
		// The first path runs down column 1 and along row 30 to end at the launcher at (30, 30).
		// The second and third end on the paddles at (14, 5) and (25, 15).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 3),
			new IntVector2(1, 5),
			new IntVector2(1, 28),
			new IntVector2(3, 30),
			new IntVector2(18, 30),
			new IntVector2(20, 28),
			new IntVector2(25, 28),
			new IntVector2(28, 28),
			new IntVector2(30, 30)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 2),
			new IntVector2(14, 5)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(20, 2),
			new IntVector2(20, 9),
			new IntVector2(22, 11),
			new IntVector2(24, 11),
			new IntVector2(25, 12),
			new IntVector2(25, 15)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// The only loader whose LiveCharacters has no Jane. Claire and Cynthia each get three upgrade
	/// events.
	/// </summary>
	public AthletePuzzleDefinition LoadNine()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 9;
		def.NarrationTexts.Add("It wasn't enough.");
		def.NarrationClips.Add("AthleteNarration15");
		def.NarrationTexts.Add("My score brought the whole average down.");
		def.NarrationClips.Add("AthleteNarration16");
		def.NarrationTexts.Add("We didn't even qualify.");
		def.NarrationClips.Add("AthleteNarration17");
		def.RealPhotoSpriteName = "AthleteFinalPhoto7b";
		def.RiddleText = "Pumping Station";
		def.RiddleLocation = new Vector3(0.94f, -2.75f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(6, 5, AthletePieceType.BallLauncher, 60.0f, 0.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(26, 5, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// Brings in HexPinger and two BouncerOnPath pieces. The two bouncers differ only in their
		// third float, 0.9 and 0.1.
		existingList.Add(new AthletePuzzlePiece(26, 26, AthletePieceType.HexPinger, -45.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(2, 22, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.9f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 15, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.1f, 0.0f, string.Empty));
		// Both characters set FrictionLevel, 2 for Claire and 1 for Cynthia. Their Orders, 2 then
		// 1, reverse the list order.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 9.0f, StartPower = 0.44f, Location = new Tuple<int, int>(27, 17), Order = 2, FrictionLevel = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 8.8f, StartPower = 0.44f, Location = new Tuple<int, int>(17, 21), Order = 1, FrictionLevel = 1});
		// Claire's three events come before Cynthia's three. Each set rises, 0.5, 0.58, 0.65 and
		// 0.5, 0.54, 0.58, from their shared StartPower of 0.44.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.5f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.58f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.65f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.5f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.54f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.58f)
		};
		// Two paths starting at columns 6 and 16, the same starting columns as LoadSix's two
		// paths.
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(6, 0),
			new IntVector2(6, 1),
			new IntVector2(2, 5),
			new IntVector2(2, 19),
			new IntVector2(3, 20),
			new IntVector2(9, 20),
			new IntVector2(10, 21),
			new IntVector2(10, 22)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(16, 0),
			new IntVector2(16, 1),
			new IntVector2(16, 8),
			new IntVector2(17, 9),
			new IntVector2(23, 9),
			new IntVector2(24, 10),
			new IntVector2(24, 15)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// First of the linked group 10, 11 and 12. One character, and UpgradeEvents is never assigned,
	/// so it keeps its default.
	/// </summary>
	public AthletePuzzleDefinition LoadTen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 10;
		def.NarrationTexts.Add("After a late night training session, it all became clear.");
		def.NarrationClips.Add("AthleteNarration18");
		def.NarrationTexts.Add("I hadn't got worse, everybody else had gotten better.");
		def.NarrationClips.Add("AthleteNarration19");
		def.NarrationTexts.Add("Much better.");
		def.NarrationClips.Add("AthleteNarration20");
		def.RealPhotoSpriteName = "AthleteFinalPhoto8a";
		def.RiddleText = "Covert Activity";
		def.RiddleLocation = new Vector3(1.5f, -1.33f, 0.0f);
		// Each member of the 10 to 12 group lists all three indices, its own included, so the
		// three lists must be kept identical.
		def.LinkedPuzzles = new List<int>()
		{
			10,
			11,
			12
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(5, 3, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(7, 7, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.3333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(13, 19, AthletePieceType.HexPinger, 90.0f, 90.0f, 1.0f, 0.0f, string.Empty));
		// The two BouncerOnPath pieces share column x = 4, sit 10 cells apart and pass identical
		// floats: 0, 0, 0.125 and 2.
		existingList.Add(new AthletePuzzlePiece(4, 15, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.125f, 2.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(4, 25, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.125f, 2.0f, string.Empty));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 8.2f, StartPower = 0.57f, Location = new Tuple<int, int>(12, 28), Order = 1});
		// Three paths starting at columns 3, 11 and 19. The first ends at (7, 6), next to the
		// launcher at (7, 7).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 5),
			new IntVector2(1, 7),
			new IntVector2(1, 8),
			new IntVector2(2, 9),
			new IntVector2(4, 9),
			new IntVector2(7, 6)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 4),
			new IntVector2(16, 9),
			new IntVector2(16, 15)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(30, 12),
			new IntVector2(30, 16),
			new IntVector2(24, 22),
			new IntVector2(17, 22),
			new IntVector2(16, 23),
			new IntVector2(16, 25)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Middle of the 10 to 12 group. Its nine pieces are the most of any loader here, and its three
	/// paths start at columns 4, 11 and 19.
	/// </summary>
	public AthletePuzzleDefinition LoadEleven()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 11;
		def.NarrationTexts.Add("I was letting down my team, my country, my fans.");
		def.NarrationClips.Add("AthleteNarration21");
		def.RealPhotoSpriteName = "AthleteFinalPhoto8c";
		def.RiddleText = "Lost In Thought";
		def.RiddleLocation = new Vector3(-0.85f, 0.1f, 0.0f);
		def.SearchBoxX = 2.3f;
		def.SearchBoxY = 2.9f;
		def.LinkedPuzzles = new List<int>()
		{
			10,
			11,
			12
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		// The two BouncerOnPath pieces mirror each other at (4, 15) and (28, 15), both passing 0.8
		// and -1 as their last two floats.
		existingList.Add(new AthletePuzzlePiece(4, 15, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.8f, -1.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 30, AthletePieceType.BallLauncher, 180.0f, 180.0f, 0.3333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(28, 15, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.8f, -1.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(26, 5, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// Three StaticBouncers at (16, 21), (15, 15) and (8, 10) share the floats 0, 0, 0.1 and 2.
		existingList.Add(new AthletePuzzlePiece(16, 21, AthletePieceType.StaticBouncer, 0.0f, 0.0f, 0.1f, 2.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 15, AthletePieceType.StaticBouncer, 0.0f, 0.0f, 0.1f, 2.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(8, 10, AthletePieceType.StaticBouncer, 0.0f, 0.0f, 0.1f, 2.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(1, 1, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteFourRounder"));
		existingList.Add(new AthletePuzzlePiece(15, 5, AthletePieceType.RotationControlledPaddle, 0.0f, 0.0f, 0.0f, 0.0f, string.Empty));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 8.1f, StartPower = 0.49f, Location = new Tuple<int, int>(15, 8), Order = 1});
		// The first path has only two cells, straight down column 4 to the bouncer at (4, 15).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(4, 0),
			new IntVector2(4, 15)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 27),
			new IntVector2(15, 31)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 8),
			new IntVector2(20, 9),
			new IntVector2(20, 17),
			new IntVector2(27, 24),
			new IntVector2(28, 24)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Last of the 10 to 12 group. It brings in Gravzone, whose string is a short label such as 12a
	/// rather than a geometry name. LoadThirteen reuses most of this board.
	/// </summary>
	public AthletePuzzleDefinition LoadTwelve()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 12;
		def.NarrationTexts.Add("I had no choice.");
		def.NarrationClips.Add("AthleteNarration22");
		def.NarrationTexts.Add("I took the drugs.");
		def.NarrationClips.Add("AthleteNarration23");
		def.RealPhotoSpriteName = "AthleteFinalPhoto8b";
		def.RiddleText = "Fresh Beverage";
		def.RiddleLocation = new Vector3(2.7f, -4.5f, 0.0f);
		def.SearchBoxX = 2.3f;
		def.SearchBoxY = 2.9f;
		def.LinkedPuzzles = new List<int>()
		{
			10,
			11,
			12
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(25, 10, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(6, 28, AthletePieceType.RotationControlledPaddle, 155.0f, 50.0f, 0.5f, 1.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(6, 6, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.3333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(25, 28, AthletePieceType.RotationControlledPaddle, -25.0f, 50.0f, 0.5f, 1.0f, string.Empty));
		// The label 12a and the cell (31, 22) appear unchanged on LoadThirteen's Gravzone.
		existingList.Add(new AthletePuzzlePiece(31, 22, AthletePieceType.Gravzone, 0.0f, 90.0f, 0.2f, -1.0f, "12a"));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 8.0f, StartPower = 0.38f, Location = new Tuple<int, int>(15, 14), Order = 1});
		// The first path goes down the left edge from (3, 0) to (1, 11), diagonally to (11, 21),
		// down to (11, 27), then along rows 27 and 28 to the paddle at (6, 28).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 1),
			new IntVector2(1, 3),
			new IntVector2(1, 3),
			new IntVector2(1, 11),
			new IntVector2(11, 21),
			new IntVector2(11, 27),
			new IntVector2(10, 28),
			new IntVector2(9, 28),
			new IntVector2(8, 27),
			new IntVector2(7, 27),
			new IntVector2(6, 28)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 1),
			new IntVector2(10, 2),
			new IntVector2(7, 2),
			new IntVector2(6, 3),
			new IntVector2(6, 7)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(20, 2),
			new IntVector2(29, 2),
			new IntVector2(30, 3),
			new IntVector2(30, 17),
			new IntVector2(25, 22),
			new IntVector2(25, 28)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Reuses LoadTwelve's pool, launcher and Gravzone, moves both paddles up to y = 27 with new
	/// angles (135 and -45), and adds Claire and Cynthia to Jane.
	/// </summary>
	public AthletePuzzleDefinition LoadThirteen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 13;
		def.NarrationTexts.Add("The results were instant. We were back on top.");
		def.NarrationClips.Add("AthleteNarration24");
		def.NarrationTexts.Add("We easily qualified for The International and were ready to win it.");
		def.NarrationClips.Add("AthleteNarration25");
		def.RealPhotoSpriteName = "AthleteFinalPhoto9";
		def.RiddleText = "Cleanup";
		def.RiddleLocation = new Vector3(0.16f, -4.6f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(25, 10, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(6, 27, AthletePieceType.RotationControlledPaddle, 135.0f, 90.0f, 0.5f, 1.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(6, 6, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.3333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(25, 27, AthletePieceType.RotationControlledPaddle, -45.0f, 90.0f, 0.5f, 1.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(31, 22, AthletePieceType.Gravzone, 0.0f, 90.0f, 0.2f, -1.0f, "12a"));
		// Jane's StartPower of 0.375 equals her first upgrade value below. Jane has FrictionLevel
		// 2 and Order 3, while Claire and Cynthia have FrictionLevel 1.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 9.0f, StartPower = 0.375f, Location = new Tuple<int, int>(16, 24), Order = 3, FrictionLevel = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 9.0f, StartPower = 0.62f, Location = new Tuple<int, int>(7, 24), Order = 1, FrictionLevel = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 8.8f, StartPower = 0.6f, Location = new Tuple<int, int>(27, 22), Order = 2, FrictionLevel = 1});
		// Twelve events: one each for Claire and Cynthia, then ten for Jane rising from 0.375 to
		// 0.7, mostly in steps of 0.04.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Claire, 0.75f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Cynthia, 0.73f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.375f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.4f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.44f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.48f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.5f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.54f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.58f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.62f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.66f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.7f)
		};
		// Matches LoadTwelve's first path except for its last cell, (6, 27), which is the paddle's
		// new cell. The other two paths are copied unchanged.
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 1),
			new IntVector2(1, 3),
			new IntVector2(1, 3),
			new IntVector2(1, 11),
			new IntVector2(11, 21),
			new IntVector2(11, 27),
			new IntVector2(10, 28),
			new IntVector2(9, 28),
			new IntVector2(8, 27),
			new IntVector2(7, 27),
			new IntVector2(6, 27)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 1),
			new IntVector2(10, 2),
			new IntVector2(7, 2),
			new IntVector2(6, 3),
			new IntVector2(6, 7)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(20, 2),
			new IntVector2(29, 2),
			new IntVector2(30, 3),
			new IntVector2(30, 17),
			new IntVector2(25, 22),
			new IntVector2(25, 28)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// Jane's GetScore reaches 10 here, with seventeen upgrade events rising from 0.6 to 1.198,
	/// above her StartPower of 0.55.
	/// </summary>
	public AthletePuzzleDefinition LoadFourteen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 14;
		def.NarrationTexts.Add("A perfect 10.");
		def.NarrationClips.Add("AthleteNarration26");
		def.NarrationTexts.Add("Everybody wanted to speak to me.");
		def.NarrationClips.Add("AthleteNarration27");
		def.NarrationTexts.Add("I inspired a generation of young girls to dive.");
		def.NarrationClips.Add("AthleteNarration28");
		def.RealPhotoSpriteName = "AthleteFinalPhoto10";
		def.RiddleText = "Team GBU";
		def.RiddleLocation = new Vector3(-0.9f, 3.5f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(16, 8, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(4, 2, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.3333f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(16, 16, AthletePieceType.BouncerOnPath, 0.0f, 0.0f, 0.8f, -1.0f, string.Empty));
		// The paddle at (25, 4) passes 0 and 2 as its last floats. The AthleteCup at (16, 14) sits
		// in column 16 between the pool at (16, 8) and the BouncerOnPath at (16, 16).
		existingList.Add(new AthletePuzzlePiece(25, 4, AthletePieceType.RotationControlledPaddle, -45.0f, 90.0f, 0.0f, 2.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(16, 14, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteCup"));
		existingList.Add(new AthletePuzzlePiece(5, 25, AthletePieceType.StaticBouncer, 0.0f, 0.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(27, 17, AthletePieceType.StaticBouncer, 0.0f, 0.0f, 0.0f, 0.0f, string.Empty));
		// Jane again has Order 3 and FrictionLevel 2. Cynthia is listed before Claire here, with
		// Orders 1 and 2.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 10.0f, StartPower = 0.55f, Location = new Tuple<int, int>(20, 29), Order = 3, FrictionLevel = 2 });
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 9.0f, StartPower = 0.66f, Location = new Tuple<int, int>(23, 8), Order = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 9.2f, StartPower = 0.767f, Location = new Tuple<int, int>(21, 21), Order = 2});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.6f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.65f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.7f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.75f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.8f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.83f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.86f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.89f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.92f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.95f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.97f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.0f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.01f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.05f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.08f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.12f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.198f)
		};
		// A short first path of three cells ending at the launcher at (4, 2). The third path ends
		// on the paddle at (25, 4).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 1),
			new IntVector2(4, 2)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 5),
			new IntVector2(8, 8),
			new IntVector2(8, 20),
			new IntVector2(12, 24),
			new IntVector2(13, 24),
			new IntVector2(14, 23),
			new IntVector2(16, 23)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(20, 2),
			new IntVector2(23, 2),
			new IntVector2(25, 4)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	/// <summary>
	/// First of the linked pair 15 and 16. It has two Gravzones labelled 15a and 15b, and
	/// UpgradeEvents is never assigned.
	/// </summary>
	public AthletePuzzleDefinition LoadFifteen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 15;
		def.NarrationTexts.Add("I'm still not sure why they did it.");
		def.NarrationClips.Add("AthleteNarration29");
		def.RealPhotoSpriteName = "AthleteFinalPhoto11a";
		def.RiddleText = "Perfect Ten";
		def.RiddleLocation = new Vector3(2.0f, 3.3f, 0.0f);
		def.SearchBoxX = 2.6f;
		def.SearchBoxY = 2.4f;
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(26, 4, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(3, 3, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.3333f, 0.0f, string.Empty));
		// The two Gravzones point opposite ways: 135 at (14, 18) and -45 at (21, 13), 180 apart.
		// Their last floats are 1 and -1, and 0 and 2.
		existingList.Add(new AthletePuzzlePiece(14, 18, AthletePieceType.Gravzone, 135.0f, 90.0f, 1.0f, -1.0f, "15b"));
		existingList.Add(new AthletePuzzlePiece(21, 13, AthletePieceType.Gravzone, -45.0f, 90.0f, 0.0f, 2.0f, "15a"));
		// Jane's StartPower of 1.05 is the highest starting value in any loader here. She is
		// listed first but has Order 3.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 9.9f, StartPower = 1.05f, Location = new Tuple<int, int>(18, 2), Order = 3});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 9.0f, StartPower = 0.55f, Location = new Tuple<int, int>(15, 28), Order = 1});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 8.8f, StartPower = 0.65f, Location = new Tuple<int, int>(16, 18), Order = 2});
		def.PuzzlePieces = existingList;
		// LinkedPuzzles is assigned here after PuzzlePieces; LoadSixteen lists the same {15, 16}.
		def.LinkedPuzzles = new List<int>()
		{
			15,
			16
		};
		// Paths start at columns 3, 11 and 19. The first stops at (3, 2), one cell above the
		// launcher at (3, 3).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 2)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 16),
			new IntVector2(8, 19)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 12),
			new IntVector2(15, 16)
		});
		return def;
	}
	/// <summary>
	/// Second of the 15 and 16 pair: a launcher near the top, a pool, an AthleteBottomRounder and a
	/// single path.
	/// </summary>
	public AthletePuzzleDefinition LoadSixteen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 16;
		def.NarrationTexts.Add("My score was voided.");
		def.NarrationClips.Add("AthleteNarration30");
		def.NarrationTexts.Add("Without it, we came last overall.");
		def.NarrationClips.Add("AthleteNarration31");
		def.NarrationTexts.Add("The team lost everything.");
		def.NarrationClips.Add("AthleteNarration32");
		def.RealPhotoSpriteName = "AthleteFinalPhoto11b";
		def.RiddleText = "Mini Jane";
		def.RiddleLocation = new Vector3(-2.4f, -0.92f, 0.0f);
		def.SearchBoxX = 2.3f;
		def.SearchBoxY = 2.7f;
		def.LinkedPuzzles = new List<int>()
		{
			15,
			16
		};
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(16, 28, AthletePieceType.BallLauncher, 180.0f, 180.0f, 0.5f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 8, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// Placed at y = 0, the only piece in this class on that row.
		existingList.Add(new AthletePuzzlePiece(6, 0, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteBottomRounder"));
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 9.9f, StartPower = 0.97f, Location = new Tuple<int, int>(15, 3), Order = 1});
		def.PuzzlePieces = existingList;
		// Three cells: down column 8 to (8, 20), then a diagonal of 8 in each axis to the launcher
		// at (16, 28).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 20),
			new IntVector2(16, 28)
		});
		return def;
	}
	/// <summary>
	/// Three pieces get ids through SetAutoId, which returns the piece, so the call can sit inside
	/// Add. Jane has ReplaceMode set.
	/// </summary>
	public AthletePuzzleDefinition LoadSeventeen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 17;
		def.NarrationTexts.Add("I was kicked off the team.");
		def.NarrationClips.Add("AthleteNarration33");
		def.NarrationTexts.Add("I tried, I couldn't get a job.");
		def.NarrationClips.Add("AthleteNarration34");
		def.NarrationTexts.Add("The whole country hated me.");
		def.NarrationClips.Add("AthleteNarration35");
		def.RealPhotoSpriteName = "AthleteFinalPhoto12";
		def.RiddleText = "Back On Top";
		def.RiddleLocation = new Vector3(0.65f, -4.5f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(25, 23, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// The ids begin with the puzzle number: 17Launcher, 17Rot1 and 17Rot2. The pool gets no
		// id.
		existingList.Add(new AthletePuzzlePiece(3, 3, AthletePieceType.BallLauncher, 0.0f, 90.0f, 0.0f, 0.0f, string.Empty).SetAutoId("17Launcher"));
		// The two paddles sit on the diagonal at (10, 10) and (17, 17) with the same angles. They
		// differ only in their third float, 0 and 1.
		existingList.Add(new AthletePuzzlePiece(10, 10, AthletePieceType.RotationControlledPaddle, -25.0f, 50.0f, 0.0f, 0.0f, string.Empty).SetAutoId("17Rot1"));
		existingList.Add(new AthletePuzzlePiece(17, 17, AthletePieceType.RotationControlledPaddle, -25.0f, 50.0f, 1.0f, 0.0f, string.Empty).SetAutoId("17Rot2"));
		// ReplaceMode is set only on Jane, and only in LoadSeventeen and LoadEighteen.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 7.8f, StartPower = 0.6f, Location = new Tuple<int, int>(8, 22), Order = 1, ReplaceMode = true});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 9.2f, StartPower = 0.8f, Location = new Tuple<int, int>(14, 26), Order = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 9.1f, StartPower = 0.8f, Location = new Tuple<int, int>(21, 29), Order = 3});
		// Only Jane gets events, 0.65, 0.72 and 0.8, all above her StartPower of 0.6.
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.65f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.72f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.8f)
		};
		def.PuzzlePieces = existingList;
		// Three short paths. The second ends on the paddle at (10, 10).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 4)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 9),
			new IntVector2(10, 10)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 16),
			new IntVector2(17, 18)
		});
		return def;
	}
	/// <summary>
	/// Last story puzzle: five narration pairs, clips 36 to 40, and ids on its launcher, pool and
	/// Gravzone.
	/// </summary>
	public AthletePuzzleDefinition LoadEighteen()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 18;
		def.NarrationTexts.Add("And that's how I got here.");
		def.NarrationClips.Add("AthleteNarration36");
		def.NarrationTexts.Add("I just didn't want to let anyone down.");
		def.NarrationClips.Add("AthleteNarration37");
		def.NarrationTexts.Add("I should never have taken the drugs.");
		def.NarrationClips.Add("AthleteNarration38");
		def.NarrationTexts.Add("I should never have cheated.");
		def.NarrationClips.Add("AthleteNarration39");
		def.NarrationTexts.Add("I should have just quit.");
		def.NarrationClips.Add("AthleteNarration40");
		def.RealPhotoSpriteName = "AthleteFinalPhoto13";
		def.RiddleText = "The New Girl";
		def.RiddleLocation = new Vector3(1.36f, -1.21f, 0.0f);
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		// SetAutoId is chained on the first three pieces; the three StaticBouncers below have no
		// id.
		existingList.Add(new AthletePuzzlePiece(3, 29, AthletePieceType.BallLauncher, 270.0f, 90.0f, 0.5f, 0.0f, string.Empty).SetAutoId("18Launcher"));
		existingList.Add(new AthletePuzzlePiece(25, 6, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty).SetAutoId("18Pool"));
		// This Gravzone uses the label 14a and the id 18Grav1. LoadNineteenEnder1 and
		// LoadTwentyEnder2 give their Gravzones the same id, with labels s1 and s2.
		existingList.Add(new AthletePuzzlePiece(20, 15, AthletePieceType.Gravzone, -25.0f, 50.0f, 0.0f, 0.0f, "14a").SetAutoId("18Grav1"));
		existingList.Add(new AthletePuzzlePiece(7, 14, AthletePieceType.StaticBouncer, -25.0f, 50.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 25, AthletePieceType.StaticBouncer, -25.0f, 50.0f, 1.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(27, 15, AthletePieceType.StaticBouncer, -25.0f, 50.0f, 1.0f, 0.0f, string.Empty));
		// All three characters share GetScore 9.0. Jane again has ReplaceMode, and her StartPower
		// of 0.87 is below Claire's and Cynthia's 0.97, the value of her first upgrade event.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 9.0f, StartPower = 0.87f, Location = new Tuple<int, int>(6, 19), Order = 1, ReplaceMode = true});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Claire, GetScore = 9.0f, StartPower = 0.97f, Location = new Tuple<int, int>(17, 27), Order = 2});
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Cynthia, GetScore = 9.0f, StartPower = 0.97f, Location = new Tuple<int, int>(26, 24), Order = 3});
		def.UpgradeEvents = new List<AthleteUpgradeEvent>()
		{
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 0.97f),
			new AthleteUpgradeEvent(AthleteCharacterIdentity.Jane, 1.1f)
		};
		def.PuzzlePieces = existingList;
		// The first path runs down column 6, diagonally to column 1, down to y = 27 and ends at
		// the launcher at (3, 29). The second runs straight down column 16 to y = 11.
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(6, 0),
			new IntVector2(6, 16),
			new IntVector2(1, 21),
			new IntVector2(1, 27),
			new IntVector2(3, 29)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(16, 0),
			new IntVector2(16, 11)
		});
		return def;
	}
	
	/// <summary>
	/// Ending puzzle 19. It copies LoadTwo's narration, clip, photo, riddle and search box
	/// unchanged, but lays out eight pieces of its own, four of them StaticBouncers.
	/// </summary>
	public AthletePuzzleDefinition LoadNineteenEnder1()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 19;
		def.NarrationTexts.Add("Hah. I remember this one. It was my personal best - 7.1");
		def.NarrationClips.Add("AthleteNarration03");
		def.RealPhotoSpriteName = "AthleteFinalPhoto2";
		def.RiddleText = "Jane";
		def.RiddleLocation = new Vector3(-0.372f, -1.027f, 0.0f);
		def.SearchBoxX = 1.5f;
		def.SearchBoxY = 2.5f;
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		// The launcher at (15, 12) and the pool at (15, 3) share column 15 with the AthleteCup at
		// (15, 9) between them.
		existingList.Add(new AthletePuzzlePiece(15, 12, AthletePieceType.BallLauncher, 360.0f, 180.0f, 0.5f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(15, 3, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(26, 20, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(5, 12, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(5, 28, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		existingList.Add(new AthletePuzzlePiece(28, 12, AthletePieceType.StaticBouncer, -1.0f, -1.0f, 0.0f, 0.0f, string.Empty));
		// A Gravzone labelled s1 with the id 18Grav1, the same id string LoadEighteen gives its
		// Gravzone.
		existingList.Add(new AthletePuzzlePiece(29, 15, AthletePieceType.Gravzone, -25.0f, 50.0f, 0.0f, 0.0f, "s1").SetAutoId("18Grav1"));
		existingList.Add(new AthletePuzzlePiece(15, 9, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f, "AthleteCup"));
		// Jane alone, with GetScore 10. UpgradeEvents is never assigned.
		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 10f, StartPower = 0.44f, Location = new Tuple<int, int>(16, 19), Order = 1});
		// The first path ends on the launcher at (15, 12); the second ends at (23, 10).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(6, 0),
			new IntVector2(6, 2),
			new IntVector2(9, 5),
			new IntVector2(9, 8),
			new IntVector2(13, 12),
			new IntVector2(15, 12)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(16, 0),
			new IntVector2(16, 1),
			new IntVector2(23, 8),
			new IntVector2(23, 10)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	
	/// <summary>
	/// Ending puzzle 20. Same copied narration and riddle as LoadTwo, with a paddle, a Gravzone,
	/// two HexPingers and three paths.
	/// </summary>
	public AthletePuzzleDefinition LoadTwentyEnder2()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 20;
		def.NarrationTexts.Add("Hah. I remember this one. It was my personal best - 7.1");
		def.NarrationClips.Add("AthleteNarration03");
		def.RealPhotoSpriteName = "AthleteFinalPhoto2";
		def.RiddleText = "Jane";
		def.RiddleLocation = new Vector3(-0.372f, -1.027f, 0.0f);
		def.SearchBoxX = 1.5f;
		def.SearchBoxY = 2.5f;

		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(6, 13, AthletePieceType.RotationControlledPaddle, -225.0f, 90.0f, 0.5f, 0.0f,string.Empty));
		// A Gravzone labelled s2 that reuses the id 18Grav1. Its last two floats are 0.5 and 0.5.
		existingList.Add(new AthletePuzzlePiece(30, 15, AthletePieceType.Gravzone, -25.0f, 50.0f, 0.5f, 0.5f,"s2").SetAutoId("18Grav1")); 
		existingList.Add(new AthletePuzzlePiece(25, 15, AthletePieceType.BallLauncher, 90.0f, 180.0f, 0.5f, 0.0f,string.Empty));
		existingList.Add(new AthletePuzzlePiece(13, 3, AthletePieceType.StandardPool , -1.0f, -1.0f, 0.0f, 0.0f,string.Empty));
		// Both HexPingers pass 90 as the third float and the int literal 1 as the fourth, which C#
		// converts implicitly to float.
		existingList.Add(new AthletePuzzlePiece(23, 24, AthletePieceType.HexPinger, -45f, 0f, 90.0f, 1,string.Empty));
		existingList.Add(new AthletePuzzlePiece(22, 8, AthletePieceType.HexPinger, 180.0f, 180.0f, 90.0f, 1,string.Empty));

		def.LiveCharacters.Add(new CharacterStats() {Identity = AthleteCharacterIdentity.Jane, GetScore = 9.8f, StartPower = 0.5f, Location = new Tuple<int, int>(6, 30), Order = 1});
		// The paths end on the paddle at (6, 13), at (18, 8), and on the launcher at (25, 15).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(3, 0),
			new IntVector2(3, 3),
			new IntVector2(6, 6),
			new IntVector2(6, 13)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(11, 0),
			new IntVector2(11, 7),
			new IntVector2(12, 8),
			new IntVector2(18, 8)
		});
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(19, 0),
			new IntVector2(19, 1),
			new IntVector2(28, 10),
			new IntVector2(28, 14),
			new IntVector2(27, 15),
			new IntVector2(25, 15)
		});
		def.PuzzlePieces = existingList;
		return def;
	}
	
	/// <summary>
	/// Ending puzzle 21. Same copied LoadTwo text, and Jane's GetScore of 7.1 is the score quoted
	/// in that copied narration line.
	/// </summary>
	public AthletePuzzleDefinition LoadTwentyOneEnder3()
	{
		AthletePuzzleDefinition def = new AthletePuzzleDefinition();
		def.PuzzleIndex = 21;
		def.NarrationTexts.Add("Hah. I remember this one. It was my personal best - 7.1");
		def.NarrationClips.Add("AthleteNarration03");
		def.RealPhotoSpriteName = "AthleteFinalPhoto2";
		def.RiddleText = "Jane";
		def.RiddleLocation = new Vector3(-0.372f, -1.027f, 0.0f);
		def.SearchBoxX = 1.5f;
		def.SearchBoxY = 2.5f;
		List<AthletePuzzlePiece> existingList = new List<AthletePuzzlePiece>();
		existingList.Add(new AthletePuzzlePiece(5, 15, AthletePieceType.BallLauncher, 270.0f, 180.0f, 0.5f, 0.0f,string.Empty));
		existingList.Add(new AthletePuzzlePiece(5, 3, AthletePieceType.StandardPool, -1.0f, -1.0f, 0.0f, 0.0f,string.Empty));
		// Three AthleteShortSingle pieces at (13, 8), (20, 11) and (27, 14) step +7 in x and +3 in
		// y, and all pass 105 as the first float.
		existingList.Add(new AthletePuzzlePiece(13, 8, AthletePieceType.StaticGeom, 105.0f, 0.0f, 10.0f, 0.0f,"AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(20, 11,AthletePieceType.StaticGeom, 105.0f, 0.0f, 0.0f, 0.0f,"AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(27, 14,AthletePieceType.StaticGeom, 105.0f, 0.0f, 0.0f, 0.0f,"AthleteShortSingle"));
		existingList.Add(new AthletePuzzlePiece(15, 25, AthletePieceType.StaticGeom, 0.0f, 0.0f, 0.0f, 0.0f,"AthleteCup"));
		// The single character sits at (15, 27), two rows above the AthleteCup at (15, 25).
		def.LiveCharacters.Add(new CharacterStats() { Identity = AthleteCharacterIdentity.Jane, GetScore = 7.1f, StartPower = 0.5f, Location = new Tuple<int, int>(15, 27), Order = 1});
		def.PuzzlePieces = existingList;
		// One path: down from (8, 0) to (8, 8), diagonally to (5, 11), down to (5, 14), then to
		// (6, 15), one cell right of the launcher at (5, 15).
		def.ScrollMatcherPositions.Add(new List<IntVector2>()
		{
			new IntVector2(8, 0),
			new IntVector2(8, 8),
			new IntVector2(5, 11),
			new IntVector2(5, 14),
			new IntVector2(6, 15)
		});
		return def;
	}
	
	/// <summary>
	/// Static cache for Get. It starts null and is set by the first Get call that finds a provider.
	/// Being public, other code can also assign it directly.
	/// </summary>
	public static AthleteDefinitionProvider instance = null;

	/// <summary>
	/// Returns the cached provider, or searches the loaded scene with Unity's FindObjectOfType and
	/// caches what it finds.
	/// </summary>
	public static AthleteDefinitionProvider Get()
	{
		// Unity's overloaded equality treats a destroyed object as null, so a destroyed cached
		// provider also triggers a new search.
		if (instance == null)
		{
			// If no active provider exists this yields null, nothing useful is cached, and the
			// next call searches again.
			instance = FindObjectOfType<AthleteDefinitionProvider>();
		}

		return instance;
	}
}
