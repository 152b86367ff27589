/*
 * Builds and runs a turn-based ball-launching puzzle from an AthletePuzzleDefinition. LoadPuzzle
 * clears the per-puzzle lists and starts DoPuzzleAnimateIn, which runs LoadPieces, LoadCharacters,
 * the first competitor's turn, the sim box with its fire button, one scroll dial per adjustable
 * piece, and then TransitionToSolving, in that order. Touches go to the AthleteManiplable under
 * the finger, and dial page changes become a percentage on the linked piece. BallTouchdown either
 * retries the current competitor or advances through MoveToNextCompetitorOrComplete until
 * ProcessVictory. Puzzle indices 17 and 18 replace player input with scripted dial moves, and 18
 * ends with FinalEnd loading another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

public class AthletePuzzleController : PuzzleControllerBase
{
	/// <summary>
	/// Cached by Get(), which fills it with a scene search the first time it finds it null.
	/// </summary>
	public static AthletePuzzleController instance = null;

	/// <summary>
	/// ResetCheck moves this from BallIsLive back to SettingBoard. BallHasFired, GoLive and the
	/// scripted overrides set it to BallIsLive.
	/// </summary>
	public AthletePuzzleState CurrentState;

	public GameObject focusedObject;

	/// <summary>
	/// Assigned only at the end of LoadPieces. SetFaders loops over it, so it must not be called
	/// before pieces are built.
	/// </summary>
	public AthleteFireSequenceFader[] FireFaders;

	public List<AthletePinger> OccupiedPingers;

	/// <summary>
	/// Set from the definition's LiveCharacters count. It is used for intro timing and as the
	/// highest competitor index before victory.
	/// </summary>
	public int CompetitorCount;

	private int currentpage;

	/// <summary>
	/// Holds each competitor's StartPower at first. Upgrade events then overwrite the entry with
	/// NewPower.
	/// </summary>
	public Dictionary<AthleteCharacterIdentity, float> FinalPowers = new Dictionary<AthleteCharacterIdentity, float>();

	/// <summary>
	/// Competitor indices are 1-based, as passed to GetStatsForCompetitorWithIndex.
	/// AnimateInCharacters sets this to 0, and MoveToNextCompetitorOrComplete increments it before
	/// the lookup, so the first turn uses index 1.
	/// </summary>
	public int CurrentCompetitorIndex = 1;

	public AthleteCharacterIndicator CurrentCharacterIndicator;

	public AthleteBallLauncher CurrentLauncher;

	/// <summary>
	/// Keyed by identity. A repeated identity in LiveCharacters replaces the earlier dictionary
	/// entry, but the earlier indicator object stays in the scene.
	/// </summary>
	public Dictionary<AthleteCharacterIdentity, AthleteCharacterIndicator> LiveIndicators = new Dictionary<AthleteCharacterIdentity, AthleteCharacterIndicator>();

	/// <summary>
	/// Pieces that get a scroll dial, in build order. AnimateSliderFor receives each one with its
	/// list position as the dial's slot.
	/// </summary>
	private List<AthleteManiplable> IndirecterTargets = new List<AthleteManiplable>();

	public AthleteDefinitionProvider provider;

	/// <summary>
	/// Pingers from paddles, bouncers, hex pingers and path sliders, all reset and cooled down
	/// together.
	/// </summary>
	private List<AthletePinger> PingerList = new List<AthletePinger>();

	public TMP_Text disgraceText;

	public GameObject PieceAnchor;

	public SpriteRenderer LivePuzzleBase;

	public AthleteFirer LiveFireButton;

	public List<AthleteScrollMatcher> LiveMatchers;

	/// <summary>
	/// Number of dial slots along the bottom, plus one slot that the fire button takes last. It is
	/// recomputed at the start of each LoadPieces.
	/// </summary>
	private int sliderTotal;

	/// <summary>
	/// Dial objects in creation order. OnDialPageChanged maps a dial to its LiveMatchers entry by
	/// position in this list.
	/// </summary>
	public List<GameObject> LiveIndirectSliders;

	public GameObject CinematicTargetGameobject;

	public AnimationCurve ZoomCurve;

	private void Go()
	{
	}

	public AthletePuzzleDefinition GetDefinition()
	{
		return CurrentPuzzleDefinition as AthletePuzzleDefinition;
	}

	private void Start()
	{
		// With automatic simulation off, 2D physics only advances when script steps it.
		Physics2D.autoSimulation = false;
	}

	public override void Filtered_TouchStart(Gesture gesture)
	{
		// The picked object is captured once here. Touch-down and touch-up later act on this
		// object, not on whatever is under the finger at that moment.
		focusedObject = gesture.GetCurrentPickedObject();
		AthleteManiplable manip = GetManip(gesture);
		if (manip != null)
		{
			manip.OnTouchStart(gesture);
			// Grabbing any manipulable while the ball is in flight sends the board back to setup
			// mode.
			ResetCheck();
		}
	}

	public void ResetCheck()
	{
		// Does nothing unless the ball is live. In that case it returns the launcher to prediction
		// and brings the fire-sequence faders back.
		if (CurrentState == AthletePuzzleState.BallIsLive)
		{
			CurrentState = AthletePuzzleState.SettingBoard;
			CurrentLauncher.ReturnToPredictMode();
			SetFaders(true);
		}
	}

	public override void Filtered_SimpleTap(Gesture gesture)
	{
		AthleteManiplable manip = GetManip(gesture);
		if (manip != null && manip is AthleteFirer)
		{
		}
	}

	public override void Filtered_Touchdown(Gesture gesture)
	{
		// A null focus means the touch did not start on any object, so nothing is forwarded.
		if (!(focusedObject == null))
		{
			AthleteManiplable manip = GetManip(gesture);
			if (manip != null)
			{
				manip.OnTouchDown(gesture);
			}
		}
	}

	/// <summary>
	/// Looks for a manipulable directly on the focused object first. If there is none, it follows
	/// an AthleteManipReferer to the manipulable it points at. It returns null when neither exists.
	/// </summary>
	private AthleteManiplable GetManip(Gesture gesture)
	{
		if (focusedObject == null)
		{
			return null;
		}
		AthleteManiplable component = focusedObject.GetComponent<AthleteManiplable>();
		if (component != null)
		{
			return component;
		}
		AthleteManipReferer component2 = focusedObject.GetComponent<AthleteManipReferer>();
		if (component2 != null)
		{
			return component2.Referee;
		}
		return null;
	}

	private void HandleManip(AthleteManiplable manip, Gesture gesture)
	{
		if (!(manip == null))
		{
			manip.OnTouchDown(gesture);
		}
	}

	public override void Filtered_TouchUp(Gesture gesture)
	{
		if (!(focusedObject == null))
		{
			AthleteManiplable manip = GetManip(gesture);
			if (manip != null)
			{
				manip.OnTouchUp(gesture);
			}
		}
	}

	private void Update()
	{
	}

	public override void Init()
	{
		// The dependency provider fills this controller's fields before base initialisation runs.
		Object.FindObjectOfType<PuzzleControllerDependencyProvider>().FillMeUp(this);
		base.Init();
	}

	public override void ResetToNew()
	{
		base.ResetToNew();
	}

	/// <summary>
	/// Converts a dial page into a 0..1 position on the linked piece. With Divisions 8 and newPage
	/// 2 the percentage is 0.25. If the piece IsInverse, the page becomes |2 - 8| = 6, giving 0.75.
	/// </summary>
	public void OnDialPageChanged(int newPage, ScrollSnapBase caller)
	{
		// The wheel click plays only when the calling snap has FullDragLifecycleHack set. The
		// scripted adjusters play their own clicks.
		if (caller.FullDragLifecycleHack)
		{
			AthleteJukebox.Get().PlayWheelClick();
		}
		ResetCheck();
		AthleteManiplable componentInChildren = caller.MyBuddy.GetComponentInChildren<AthleteManiplable>();
		int divisions = componentInChildren.Divisions;
		// The dial's index in LiveIndirectSliders picks the matcher. When LiveMatchers is not
		// empty, a matching index must exist in it.
		int index = LiveIndirectSliders.IndexOf(caller.Slider.gameObject);
		if (LiveMatchers.Count > 0)
		{
			LiveMatchers[index].BoostFlash();
		}
		int page = newPage;
		if (componentInChildren.IsInverse)
		{
			page = Mathf.Abs(newPage - divisions);
		}
		float percentageThrough = (float)page / divisions;
		EventPublisher.Get().FireAthletePipChange();
		componentInChildren.SetPercentageThrough(percentageThrough);
		// The launcher is marked dirty after every piece move. It is looked up by scene search
		// rather than through CurrentLauncher.
		Object.FindObjectOfType<AthleteBallLauncher>().SetDirty();
	}

	public override void Filtered_EndSwipe(Gesture gesture)
	{
	}

	public override void LoadPuzzle(bool fast = false)
	{
		// The fast flag is ignored here: the base load always runs with false.
		base.LoadPuzzle(false);
		// These lists hold objects from the previous puzzle, so they are emptied before anything
		// new is built.
		LiveMatchers.Clear();
		LiveIndirectSliders.Clear();
		IndirecterTargets.Clear();
		PingerList.Clear();
		provider = AthleteDefinitionProvider.Get();
		LivePuzzleBase = Object.Instantiate(AthleteBossMan.Get().AthletePuzzleBasePrefab);
		LivePuzzleBase.transform.parent = PuzzleParent;
		LivePuzzleBase.transform.SetLocalY(0.28f);
		// The base starts fully transparent. DoPuzzleAnimateIn fades it in after 0.1 s.
		LivePuzzleBase.SetA(0f);
		PieceAnchor = new GameObject("PieceAnchor");
		PieceAnchor.transform.parent = PuzzleParent;
		PieceAnchor.transform.localPosition = new Vector3(-2.79f, -2.54f);
		// Everything after this point, including pieces, characters and dials, is built over time
		// by the coroutine.
		StartCoroutine(DoPuzzleAnimateIn());
	}

	/// <summary>
	/// The order here matters. LoadPieces creates CurrentLauncher and sets sliderTotal.
	/// LoadCharacters writes the launcher's fire power. PlaceIndirecter for the fire button needs
	/// sliderTotal.
	/// </summary>
	private IEnumerator DoPuzzleAnimateIn()
	{
		yield return new WaitForSeconds(0.1f);
		LivePuzzleBase.DOFade(1f, 0.2f);
		yield return StartCoroutine(LoadPieces(GetDefinition().PuzzlePieces));
		LoadCharacters(GetDefinition());
		// Matches the GoHome duration given to each indicator in LoadCharacters. For example, 4
		// competitors wait 1.2 s.
		yield return new WaitForSeconds(CompetitorCount * 0.3f);
		yield return StartCoroutine(AnimatePuzzleElementsIn());
		yield return new WaitForSeconds(0.3f);
		float spawnY = -6f;
		float targetY = -4.45f;
		float yDiff = spawnY - targetY;
		// Puzzles 17 and 18 are scripted, so the cursor is hidden. ProcessVictory shows it again.
		if (GetDefinition().PuzzleIndex == 17 || GetDefinition().PuzzleIndex == 18)
		{
			Cursor.visible = false;
		}
		SpriteRenderer LiveSimbox = Object.Instantiate(AthleteBossMan.Get().SimBoxPrefab);
		LiveSimbox.transform.parent = PuzzleParent;
		LiveSimbox.transform.localScale = Vector3.one * 3f;
		LiveSimbox.transform.localPosition = new Vector3(-0.01f, -6f);
		LiveSimbox.SetA(0f);
		// The box rises from y -6 to -3.96 over 0.6 s. After a 0.65 s delay it moves 0.1 further
		// in 0.05 s, and that second tween's completion plays the plug sound and starts the scroll
		// matchers.
		LiveSimbox.transform.DOLocalMoveY(-3.96f, 0.6f).SetEase(Ease.OutCirc);
		LiveSimbox.transform.DOLocalMoveY(-3.86f, 0.05f).SetEase(Ease.InCirc).SetDelay(0.65f)
			.OnComplete(delegate
			{
				Jukebox.Get().Play("PlugMod");
				StartCoroutine(GoScrollMatchers());
			});
		LiveSimbox.DOFade(1f, 0.3f);
		LiveFireButton = Object.Instantiate(AthleteBossMan.Get().FireButtonPrefab);
		LiveFireButton.transform.parent = LiveSimbox.transform;
		LiveFireButton.transform.localScale = Vector3.one;
		LiveFireButton.GetComponent<SpriteRenderer>().SetA(0f);
		// The fire button takes the last slot. With anim false it is not tweened and gets local y
		// 0.1 under the sim box.
		PlaceIndirecter(sliderTotal - 1, sliderTotal, LiveFireButton.gameObject, anim: false);
		LiveFireButton.transform.Translate(-0.2f, 0f, 0f);
		LiveFireButton.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
		int index = 0;
		foreach (AthleteManiplable indirecterTarget in IndirecterTargets)
		{
			Debug.Log("got target of " + indirecterTarget.name);
			// The total passed is the target count plus one for the fire button's slot, so target
			// i is spaced among that many positions.
			AnimateSliderFor(indirecterTarget, index, IndirecterTargets.Count + 1);
			index++;
		}
		yield return new WaitForSeconds(0.3f);
		if (GetDefinition().PuzzleIndex == 1)
		{
			Object.Instantiate(AthleteBossMan.Get().AthleteTutorial1);
		}
		TransitionToSolving();
		// For puzzles 17 and 18 the input block is left raised here, because the dials are driven
		// by script.
		if (GetDefinition().PuzzleIndex < 17)
		{
			InputDefender.Get().LowerTotalBlock();
		}
	}

	/// <summary>
	/// Builds one matcher per position list in the definition, 0.1 s apart, each drawn under
	/// PieceAnchor through pip coordinates.
	/// </summary>
	private IEnumerator GoScrollMatchers()
	{
		LiveMatchers.Clear();
		List<List<IntVector2>> matcherPositions = GetDefinition().ScrollMatcherPositions;
		foreach (List<IntVector2> matcherSet in matcherPositions)
		{
			AthleteScrollMatcher newMatcher = Object.Instantiate(AthleteBossMan.Get().ScrollMatcherPrefab);
			LiveMatchers.Add(newMatcher);
			newMatcher.transform.parent = PieceAnchor.transform;
			newMatcher.transform.localPosition = Vector3.zero;
			List<Vector3> vector3s = new List<Vector3>();
			for (int i = 0; i < matcherSet.Count; i++)
			{
				IntVector2 pip = matcherSet[i];
				Vector3 target = PipsToLocal(pip.x, pip.y);
				// The first point sits 0.03 below its pip and the rest sit 0.01 above. Pip (2, 3)
				// maps to (0.36, 0.54), and as the first point it becomes (0.36, 0.51).
				if (i == 0)
				{
					target.y -= 0.03f;
				}
				else
				{
					target.y += 0.01f;
				}
				vector3s.Add(target);
			}
			newMatcher.AnimateIn(vector3s.ToArray());
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator AnimateInCharacters()
	{
		// Reset to 0 so that the increment in MoveToNextCompetitorOrComplete lands on competitor
		// 1.
		CurrentCompetitorIndex = 0;
		StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
		{
			CurrentLauncher.SetDirty();
		}, 0.1f));
		// The 17 and 18 overrides are started but not awaited. This coroutine finishes at once for
		// them, and DoPuzzleAnimateIn goes on to build the dials while the script waits.
		if (CurrentPuzzleDefinition.PuzzleIndex == 17)
		{
			StartCoroutine(DoSeventeenOverride());
		}
		else if (CurrentPuzzleDefinition.PuzzleIndex == 18)
		{
			StartCoroutine(DoEighteenOverride());
		}
		else
		{
			yield return StartCoroutine(MoveToNextCompetitorOrComplete());
		}
	}

	private IEnumerator DoSeventeenOverride()
	{
		// The script reads LiveIndirectSliders only after every competitor's intro plus 2 s, by
		// which time DoPuzzleAnimateIn has created the dials. It needs at least three dials.
		yield return StartCoroutine(DoAllCompetitors());
		yield return new WaitForSeconds(2f);
		VerticalScrollSnap LauncherSnap = LiveIndirectSliders[0].GetComponent<AthleteIndirectSlider>().vss;
		VerticalScrollSnap Rot1Snap = LiveIndirectSliders[1].GetComponent<AthleteIndirectSlider>().vss;
		VerticalScrollSnap Rot2Snap = LiveIndirectSliders[2].GetComponent<AthleteIndirectSlider>().vss;
		Debug.Log("indir count " + LiveIndirectSliders.Count);
		// Dial moves run in sequence: the launcher dial goes from page 12 down to 0 and back up to
		// 1, then each rotation dial goes to page 4.
		yield return StartCoroutine(NewSemiHumanAdjust(LauncherSnap, 12, 0, 1f));
		yield return new WaitForSeconds(0.8f);
		yield return StartCoroutine(NewSemiHumanAdjust(LauncherSnap, 0, 1, 1f));
		// Whatever page the stepped scrolling ended on, the dial is snapped to the intended page
		// 0.2 s later.
		SafetyForce(LauncherSnap, 1);
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(NewSemiHumanAdjust(Rot1Snap, 8, 4, 1f));
		SafetyForce(Rot1Snap, 4);
		yield return new WaitForSeconds(1.2f);
		yield return StartCoroutine(NewSemiHumanAdjust(Rot2Snap, 0, 4, 1f));
		SafetyForce(Rot2Snap, 4);
		yield return new WaitForSeconds(1.5f);
		// The state is set to live before launching, so ResetCheck treats the next touch as a
		// reset.
		Get().CurrentState = AthletePuzzleState.BallIsLive;
		Object.FindObjectOfType<AthleteBallLauncher>().Launch();
	}

	/// <summary>
	/// Snaps the dial to page i without animation, 0.2 s after the call.
	/// </summary>
	private void SafetyForce(VerticalScrollSnap ToSnap, int i)
	{
		StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
		{
			ToSnap.InstantGoToScreen(i);
		}, 0.2f));
	}

	/// <summary>
	/// Walks one page at a time from currentPage to targetPage. Each step calls NextScreen or
	/// PreviousScreen until the snap's CurrentPage reaches the step, then waits a random pause.
	/// Going from 8 to 4 takes four steps. If both pages are equal, the do-while moves up one page
	/// and then back.
	/// </summary>
	private IEnumerator NewSemiHumanAdjust(VerticalScrollSnap launcher, int currentPage, int targetPage, float bonusThinkingTime = 1f)
	{
		do
		{
			if (currentPage > targetPage)
			{
				currentPage--;
				while (launcher.CurrentPage > currentPage)
				{
					launcher.PreviousScreen();
					AthleteJukebox.Get().PlayWheelClick();
				}
			}
			else
			{
				currentPage++;
				while (launcher.CurrentPage < currentPage)
				{
					launcher.NextScreen();
					AthleteJukebox.Get().PlayWheelClick();
				}
			}
			// The pause is 0.06 to 0.35 s, scaled by bonusThinkingTime. With 0.6 it is 0.036 to
			// 0.21 s.
			float waitTime = UnityEngine.Random.Range(0.06f * bonusThinkingTime, 0.35f * bonusThinkingTime);
			yield return new WaitForSeconds(waitTime);
		}
		while (currentPage - targetPage != 0);
	}

	private IEnumerator DoEighteenOverride()
	{
		yield return StartCoroutine(DoAllCompetitors());
		yield return new WaitForSeconds(2f);
		VerticalScrollSnap Dial0 = LiveIndirectSliders[0].GetComponent<AthleteIndirectSlider>().vss;
		VerticalScrollSnap Dial1 = LiveIndirectSliders[1].GetComponent<AthleteIndirectSlider>().vss;
		// Dial 0 wanders from 6 to 9, then to 2, 0 and 9. Dial 1 goes from 8 to 1, and each final
		// page is forced with SafetyForce.
		yield return StartCoroutine(NewSemiHumanAdjust(Dial0, 6, 9));
		yield return new WaitForSeconds(1.3f);
		yield return StartCoroutine(NewSemiHumanAdjust(Dial0, 9, 2));
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(NewSemiHumanAdjust(Dial0, 2, 0));
		yield return new WaitForSeconds(1.3f);
		yield return StartCoroutine(NewSemiHumanAdjust(Dial0, 0, 9, 0.6f));
		SafetyForce(Dial0, 9);
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(NewSemiHumanAdjust(Dial1, 8, 1, 1.5f));
		SafetyForce(Dial1, 1);
		yield return new WaitForSeconds(1.2f);
		Get().CurrentState = AthletePuzzleState.BallIsLive;
		Object.FindObjectOfType<AthleteBallLauncher>().Launch();
		yield return new WaitForSeconds(2f);
		GameObject EighteenPool = GameObject.Find("18Pool");
		// Two seconds after launch, the scene object named 18Pool slides 2 units left relative to
		// where it is.
		EighteenPool.transform.DOLocalMoveX(-2f, 0.5f).SetEase(Ease.InOutQuad).SetRelative();
	}

	private IEnumerator DoSemiHumanAdjust(AthleteCurvedSlider s, float o1, float targetAngle, float startAngle = 0f, float speedMulti = 1f)
	{
		float runningAngle = startAngle;
		float delayTime = UnityEngine.Random.Range(10f, 65f);
		bool backwards = targetAngle < startAngle;
		if (backwards)
		{
			while (runningAngle > targetAngle)
			{
				float timeDiff4 = Time.deltaTime * (delayTime * speedMulti);
				runningAngle -= timeDiff4;
				runningAngle = Mathf.Max(runningAngle, targetAngle);
				if (s.GoWithOutput(o1, runningAngle))
				{
					delayTime = UnityEngine.Random.Range(10f, 65f);
				}
				yield return 0;
			}
			yield break;
		}
		while (runningAngle < targetAngle)
		{
			float timeDiff3 = Time.deltaTime * (delayTime * speedMulti);
			runningAngle += timeDiff3;
			runningAngle = Mathf.Min(runningAngle, targetAngle);
			if (s.GoWithOutput(o1, runningAngle))
			{
				delayTime = UnityEngine.Random.Range(10f, 65f);
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Runs every indicator's intro in dictionary enumeration order for the scripted puzzles. The
	/// local CurrentCharacterIndicator shadows the field, so the controller's current indicator is
	/// not changed here.
	/// </summary>
	private IEnumerator DoAllCompetitors(float afterDelay = 0f, float startDelay = 0f)
	{
		yield return new WaitForSeconds(startDelay);
		foreach (KeyValuePair<AthleteCharacterIdentity, AthleteCharacterIndicator> kvp in LiveIndicators)
		{
			AthleteCharacterIndicator CurrentCharacterIndicator = kvp.Value;
			CharacterStats thisCompetitor = CurrentCharacterIndicator.MyStats;
			CurrentCharacterIndicator.PreYoureUp();
			CurrentCharacterIndicator.transform.DOLocalMoveY(0.3f, 0.2f).SetRelative();
			Jukebox.Get().Play("rollover03");
			CurrentCharacterIndicator.transform.DOScale(Vector3.one * 5f, 0.2f);
			yield return new WaitForSeconds(0.6f);
			// Fire power is set to the competitor's starting power before any upgrades for that
			// competitor are applied.
			CurrentLauncher.ThisCharacterFirePower = GetDefinition().GetStartPowerFor(thisCompetitor.Identity);
			CurrentLauncher.ReturnToPredictMode();
			if (GetDefinition().UpgradeEvents != null)
			{
				int accumulations = 0;
				foreach (AthleteUpgradeEvent thisEvent in GetDefinition().UpgradeEvents)
				{
					if (thisEvent.CharacterToUpgrade == thisCompetitor.Identity)
					{
						float preUpgrade = CurrentLauncher.ThisCharacterFirePower;
						float postUpgrade = thisEvent.NewPower;
						// Each upgrade for this competitor records NewPower in FinalPowers and
						// starts PowerUpgrade without awaiting it, so several upgrades can animate
						// at once.
						FinalPowers[thisEvent.CharacterToUpgrade] = thisEvent.NewPower;
						LiveIndicators[thisEvent.CharacterToUpgrade].DoLevelUpEffect(accumulations);
						StartCoroutine(PowerUpgrade(CurrentLauncher.ThisCharacterFirePower, postUpgrade));
						// The pause is 0.7 s minus an eased value of accumulations / 15 between 0
						// and 0.7, so it depends on how many upgrades this competitor has already
						// had.
						float accumulationProg = (float)accumulations / 15f;
						float accumulationTime = Curves.easeOutSine(0f, 0.7f, accumulationProg);
						yield return new WaitForSeconds(0.7f - accumulationTime);
						accumulations++;
					}
				}
			}
			yield return new WaitForSeconds(afterDelay);
			CurrentCharacterIndicator.transform.parent = PieceAnchor.transform;
			// The indicator is reparented under PieceAnchor and sent to its Location pair,
			// converted from pips.
			CurrentCharacterIndicator.YourUp(PipsToLocal(thisCompetitor.Location.First, thisCompetitor.Location.Second));
		}
	}

	/// <summary>
	/// Lays out one indicator per live character, evenly spaced between x -2.5 and 2.5 at y 4. It
	/// records starting powers and selects competitor 1. CurrentLauncher must already exist.
	/// </summary>
	private void LoadCharacters(AthletePuzzleDefinition definiton)
	{
		LiveIndicators.Clear();
		CompetitorCount = definiton.LiveCharacters.Count;
		List<float> list = Helpers.EvenSpacing(-2.5f, 2.5f, CompetitorCount);
		for (int i = 0; i < CompetitorCount; i++)
		{
			CharacterStats characterStats = definiton.LiveCharacters[i];
			AthleteCharacterIndicator component = Object.Instantiate(AthleteBossMan.Get().CharacterIndicatorPrefab);
			component.transform.parent = PuzzleParent;
			component.MyStats = characterStats;
			// With AllJaneOverride every indicator shows the Jane identity, but each is still
			// keyed by its real identity.
			if (!GetDefinition().AllJaneOverride)
			{
				component.SetTo(characterStats.Identity);
			}
			else
			{
				component.SetTo(AthleteCharacterIdentity.Jane);
			}
			component.GoHome(CompetitorCount * 0.3f);
			LiveIndicators[characterStats.Identity] = component;
			component.transform.localPosition = new Vector3(list[i], 4f, 0f);
			FinalPowers[characterStats.Identity] = characterStats.StartPower;
		}
		CharacterStats statsForCompetitorWithIndex = definiton.GetStatsForCompetitorWithIndex(1);
		CurrentCharacterIndicator = LiveIndicators[statsForCompetitorWithIndex.Identity];
		CurrentLauncher.ThisCharacterFirePower = GetDefinition().GetStatsForCompetitorWithIndex(1).StartPower;
	}

	private IEnumerator AnimatePuzzleElementsIn()
	{
		yield return StartCoroutine(AnimateInCharacters());
	}

	/// <summary>
	/// Eases fire power from preUpgrade to newPower over 0.5 s. lastphysupdate counts frames
	/// against Time.fixedDeltaTime, so with a fixed step below 1 the launcher refresh runs every
	/// second frame: the count goes 0, then 1, and 1 exceeds the fixed step.
	/// </summary>
	private IEnumerator PowerUpgrade(float preUpgrade, float newPower)
	{
		float timeToUpgrade = 0.5f;
		float timeUpgrading = 0f;
		float updateEvery = Time.fixedDeltaTime;
		float lastphysupdate = 0f;
		while (timeUpgrading < timeToUpgrade)
		{
			timeUpgrading += Time.deltaTime;
			timeUpgrading = Mathf.Clamp(timeUpgrading, 0f, timeToUpgrade);
			float progress = timeUpgrading / timeToUpgrade;
			float thisCharacterFirePower = Curves.easeOutSine(preUpgrade, newPower, progress);
			CurrentLauncher.ThisCharacterFirePower = thisCharacterFirePower;
			if (lastphysupdate > updateEvery)
			{
				CurrentLauncher.SetDirty();
				CurrentLauncher.TheBall.SetParticleUpgradeProgress(progress);
				lastphysupdate = 0f;
			}
			else
			{
				lastphysupdate += 1f;
			}
			yield return 0;
		}
		// The end state is applied once more after the loop, because the last frame may have
		// skipped the refresh.
		CurrentLauncher.TheBall.SetParticleUpgradeProgress(1f);
		CurrentLauncher.SetDirty();
	}

	private IEnumerator LoadPieces(List<AthletePuzzlePiece> puzzlePieces)
	{
		yield return new WaitForSeconds(0.4f);
		// The ball is created far off-screen at (-99, -99) until the launcher uses it.
		GameObject TheBall = Object.Instantiate(AthleteBossMan.Get().AthleteBallPrefab);
		TheBall.transform.parent = PuzzleParent;
		TheBall.transform.localPosition = new Vector3(-99f, -99f, 0f);
		// Counts dial slots. A launcher or rotation paddle counts only if its MovementRangeMax is
		// nonzero, every gravzone and path bouncer counts, and one slot is added for the fire
		// button. A ranged launcher, one ranged paddle, one zero-range paddle and one gravzone
		// give 4.
		sliderTotal = 0;
		foreach (AthletePuzzlePiece piece in puzzlePieces)
		{
			if (piece.PieceType == AthletePieceType.BallLauncher && piece.MovementRangeMax != 0f)
			{
				sliderTotal++;
			}
			if (piece.PieceType == AthletePieceType.RotationControlledPaddle && piece.MovementRangeMax != 0f)
			{
				sliderTotal++;
			}
			if (piece.PieceType == AthletePieceType.Gravzone)
			{
				sliderTotal++;
			}
			if (piece.PieceType == AthletePieceType.BouncerOnPath)
			{
				sliderTotal++;
			}
		}
		sliderTotal++;
		int indirecterIndex = 0;
		foreach (AthletePuzzlePiece pieceToBuild in puzzlePieces)
		{
			// Pieces appear one every 0.1 s, in definition order.
			yield return new WaitForSeconds(0.1f);
			switch (pieceToBuild.PieceType)
			{
			case AthletePieceType.BallLauncher:
			{
				// Each BallLauncher piece replaces CurrentLauncher, so the last one built is the
				// one used.
				CurrentLauncher = CreateAndPlace<AthleteBallLauncher>(AthleteBossMan.Get().BallLauncherPrefab.gameObject, pieceToBuild);
				CurrentLauncher.SetStartValues(pieceToBuild.MovementRangeMin, pieceToBuild.MovementRangeMax, pieceToBuild.StartParam1);
				CurrentLauncher.Init();
				PunchyFade(CurrentLauncher.gameObject);
				if (pieceToBuild.MovementRangeMax != 0f)
				{
					IndirecterTargets.Add(CurrentLauncher.MySlider);
					indirecterIndex++;
				}
				break;
			}
			case AthletePieceType.PositionControlledPaddle:
				// No object is built for this piece type.
				break;
			case AthletePieceType.RotationControlledPaddle:
			{
				AthleteCurvedSlider paddle = CreateAndPlace<AthleteCurvedSlider>(AthleteBossMan.Get().RotationControlledPaddlePrefab.gameObject, pieceToBuild);
				paddle.SetStartValues(pieceToBuild.MovementRangeMin, pieceToBuild.MovementRangeMax, pieceToBuild.StartParam1);
				PingerList.Add(paddle.GetComponentInChildren<AthletePinger>());
				PunchyFade(paddle.gameObject);
				if (pieceToBuild.MovementRangeMax != 0f)
				{
					IndirecterTargets.Add(paddle);
					indirecterIndex++;
				}
				break;
			}
			case AthletePieceType.StandardPool:
			{
				AthletePoolTrigger pool = CreateAndPlace<AthletePoolTrigger>(AthleteBossMan.Get().AthletePoolPrefab.gameObject, pieceToBuild);
				PunchyFade(pool.gameObject);
				break;
			}
			case AthletePieceType.StaticBouncer:
			{
				AthletePinger newPinger = CreateAndPlace<AthletePinger>(AthleteBossMan.Get().AthleteBouncerPrefab.gameObject, pieceToBuild);
				PingerList.Add(newPinger.GetComponentInChildren<AthletePinger>());
				PunchyFade(newPinger.gameObject);
				break;
			}
			case AthletePieceType.HexPinger:
			{
				AthletePinger hexPinger = CreateAndPlace<AthletePinger>(AthleteBossMan.Get().AthleteHexPinger.gameObject, pieceToBuild);
				PingerList.Add(hexPinger.GetComponentInChildren<AthletePinger>());
				hexPinger.transform.rotation = Quaternion.Euler(0f, 0f, pieceToBuild.MovementRangeMin);
				PunchyFade(hexPinger.gameObject);
				break;
			}
			case AthletePieceType.Gravzone:
			{
				Transform gravzone = CreateAndPlace<Transform>(AthleteBossMan.Get().AthleteGravzonePrefab.gameObject, pieceToBuild);
				AthleteCurvedSlider gz = gravzone.GetComponentInChildren<AthleteCurvedSlider>();
				gz.SetStartValues(pieceToBuild.MovementRangeMin, pieceToBuild.MovementRangeMax, pieceToBuild.StartParam1);
				gravzone.GetComponentInChildren<AthleteGravzone>().Init(pieceToBuild.StartParam2, pieceToBuild.StartParam3);
				gz.SetPercentageThrough(pieceToBuild.StartParam1);
				PunchyFade(gz.gameObject);
				// Gravzones whose StartParam3 is "12a" get no dial.
				if (pieceToBuild.MovementRangeMax != 0f && !(pieceToBuild.StartParam3 == "12a"))
				{
					IndirecterTargets.Add(gz);
					indirecterIndex++;
				}
				break;
			}
			case AthletePieceType.BouncerOnPath:
			{
				AthleteLinearPathSlider pathSlider = CreateAndPlace<AthleteLinearPathSlider>(AthleteBossMan.Get().AthleteBouncerOnLinearPathPrefab.gameObject, pieceToBuild);
				pathSlider.SetStartValues(pieceToBuild.StartParam1, pieceToBuild.StartParam2);
				PingerList.Add(pathSlider.GetComponentInChildren<AthletePinger>());
				PunchyFade(pathSlider.gameObject);
				// Path bouncers always get a dial, whatever their range.
				IndirecterTargets.Add(pathSlider);
				indirecterIndex++;
				break;
			}
			case AthletePieceType.StaticGeom:
			{
				// The four-rounder sprite is used unless StartParam3 names another geometry.
				// StartParam1 or StartParam2 equal to 1 mirror the sprite in x or y after the
				// rotation nudge.
				SpriteRenderer item = AthleteBossMan.Get().StaticGeomFourRounder;
				if (pieceToBuild.StartParam3 == "AthleteShortSingle")
				{
					item = AthleteBossMan.Get().StaticGeomShortSingle;
				}
				if (pieceToBuild.StartParam3 == "AthleteCup")
				{
					item = AthleteBossMan.Get().StaticGeomCup;
				}
				if (pieceToBuild.StartParam3 == "AthleteBottomRounder")
				{
					item = AthleteBossMan.Get().StaticGeomBottomRounder;
				}
				SpriteRenderer sr = CreateAndPlace<SpriteRenderer>(item.gameObject, pieceToBuild);
				DoRotationMassage(sr, pieceToBuild.MovementRangeMin, pieceToBuild.StartParam1 == 1f, pieceToBuild.StartParam2 == 1f);
				if (pieceToBuild.StartParam1 == 1f)
				{
					sr.transform.localScale = new Vector3(sr.transform.localScale.x * -1f, sr.transform.localScale.y, sr.transform.localScale.z);
				}
				if (pieceToBuild.StartParam2 == 1f)
				{
					sr.transform.localScale = new Vector3(sr.transform.localScale.x, sr.transform.localScale.y * -1f, sr.transform.localScale.z);
				}
				PunchyFade(sr.gameObject);
				break;
			}
			default:
				// A piece type without a case throws, which stops this coroutine and the load
				// sequence awaiting it.
				throw new ArgumentOutOfRangeException();
			}
		}
		// Faders are gathered only after every piece exists, so faders belonging to pieces are
		// included.
		FireFaders = Object.FindObjectsOfType<AthleteFireSequenceFader>();
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Builds a world-space scroll dial with Divisions + 1 pages for a piece. For example, 8
	/// divisions give pages 0 through 8. It hooks page changes to OnDialPageChanged, fades in the
	/// parts, and places the dial in its slot.
	/// </summary>
	private void AnimateSliderFor(AthleteManiplable builtCurvedSlider, int sliderIndex, int sliderTotal)
	{
		AthleteIndirectSlider slider = Object.Instantiate(AthleteBossMan.Get().AthleteIndirectSlider);
		LiveIndirectSliders.Add(slider.gameObject);
		NonParentedToKill.Add(slider.gameObject);
		VerticalScrollSnap scrollSnap = slider.GetComponentInChildren<VerticalScrollSnap>();
		scrollSnap.MyBuddy = builtCurvedSlider.gameObject;
		scrollSnap.Slider = slider;
		scrollSnap.OnSelectionPageChangedEvent.AddListener(OnDialPageChanged);
		// The start page is the page whose position is nearest the piece's StartProgress. It is
		// mirrored for inverse pieces, just as OnDialPageChanged mirrors it back.
		int startPage = GetPageForProgress(builtCurvedSlider.maxAngleRange, builtCurvedSlider.Divisions, builtCurvedSlider.StartProgress);
		if (builtCurvedSlider.IsInverse)
		{
			startPage = Mathf.Abs(startPage - builtCurvedSlider.Divisions);
		}
		for (int i = 0; i < builtCurvedSlider.Divisions + 1; i++)
		{
			GameObject pip = Object.Instantiate(AthleteBossMan.Get().AthleteSliderPip);
			pip.name = " AthPip" + i;
			pip.transform.position = Vector3.zero;
			scrollSnap.AddChild(pip);
			pip.transform.localScale = Vector3.one;
			// Each pip's RectTransform size is set 0.1 s after creation.
			StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
			{
				pip.GetComponent<RectTransform>().sizeDelta = new Vector2(34f, 10f);
			}, 0.1f));
			Image component = pip.transform.GetChild(0).GetComponent<Image>();
			component.SetA(0f);
			component.DOFade(1f, 0.3f);
			component.SetNativeSize();
		}
		// The jump to the start page is deferred two frames after the pips are added.
		StartCoroutine(Helpers.CallThisMethodInFrames(delegate
		{
			scrollSnap.InstantGoToScreen(startPage);
		}, 2));
		slider.BackgroundImage.SetA(0f);
		slider.BackgroundImage.DOFade(1f, 0.3f);
		slider.BackgroundImage.SetNativeSize();
		slider.FadeMaskImage.SetA(0f);
		slider.FadeMaskImage.DOFade(1f, 0.3f);
		slider.FadeMaskImage.SetNativeSize();
		slider.transform.parent = WorldSpaceCanvas.transform;
		slider.transform.localScale = Vector3.one * 4f;
		PlaceIndirecter(sliderIndex, sliderTotal, slider.gameObject);
	}

	/// <summary>
	/// Returns the page i in 0..divisions whose i / divisions is closest to requestedStart, since
	/// the angle factor cancels out. With divisions 4 and a start of 0.6 it returns 2. Ties keep
	/// the lower page. If divisions or maxAngleRange is 0, every distance is NaN and -1 is
	/// returned.
	/// </summary>
	private int GetPageForProgress(float maxAngleRange, int divisions, float requestedStart)
	{
		int result = -1;
		float bestDistance = 9999f;
		for (int i = 0; i <= divisions; i++)
		{
			float distance = -1f;
			float angle = (float)i / divisions * maxAngleRange;
			float progress = angle / maxAngleRange;
			distance = Mathf.Abs(requestedStart - progress);
			if (distance < bestDistance)
			{
				result = i;
				bestDistance = distance;
			}
		}
		return result;
	}

	private void PlaceIndirecter(int thisIndex, int thisTotal, GameObject objectToPlace, bool anim = true)
	{
		// Slots are spread evenly by Helpers.EvenSpacing between -x and x, with x widening from
		// 2.6 to 2.8 once there are three or more slots.
		float x = 2.6f;
		if (thisTotal >= 3)
		{
			x = 2.8f;
		}
		List<float> list = Helpers.EvenSpacing(0f - x, x, thisTotal);
		float xPos = list[thisIndex];
		objectToPlace.transform.position = new Vector3(xPos, -5.4f, 0f);
		if (anim)
		{
			// Animated objects start at y -5.4, rise to about -3.36 over 0.6 s, and then settle to
			// about -3.26 after a 0.65 s delay.
			objectToPlace.transform.DOMoveY(-3.3600001f, 0.6f).SetEase(Ease.OutCirc);
			objectToPlace.transform.DOMoveY(-3.2599998f, 0.05f).SetEase(Ease.InCirc).SetDelay(0.65f);
		}
		else
		{
			objectToPlace.transform.SetLocalY(0.1f);
		}
		if (objectToPlace.GetComponent<AthleteIndirectSlider>() != null)
		{
			// For dials, 1.2 s later the first child is moved out into a new SliderHolder beside
			// the dial, and that holder is registered for cleanup.
			StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
			{
				Debug.Log("placing " + objectToPlace.name);
				GameObject holder = new GameObject("SliderHolder");
				holder.transform.parent = objectToPlace.transform.parent;
				objectToPlace.transform.GetChild(0).transform.parent = holder.transform;
				NonParentedToKill.Add(holder.gameObject);
			}, 1.2f));
		}
	}

	/// <summary>
	/// Fades every child sprite from 0 back to its own original alpha. It scales the object up from
	/// 0.01 to its original x and y with z 0.5, using an overshooting ease, and plays a click.
	/// </summary>
	private void PunchyFade(GameObject gameObjectToFade)
	{
		SpriteRenderer[] componentsInChildren = gameObjectToFade.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer in componentsInChildren)
		{
			float a = spriteRenderer.color.a;
			spriteRenderer.SetA(0f);
			spriteRenderer.DOFade(a, 0.3f);
		}
		Jukebox.Get().Play("QuietDeeperClick");
		float x = gameObjectToFade.transform.localScale.x;
		float y = gameObjectToFade.transform.localScale.y;
		gameObjectToFade.transform.localScale = Vector3.one * 0.01f;
		gameObjectToFade.transform.DOScale(new Vector3(x, y, 0.5f), 0.3f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Exactly 90, 180 or 270 degrees get a 0.04-unit nudge in local space, while flips get a 0.04
	/// nudge in world space. Other angles are only rotated.
	/// </summary>
	private void DoRotationMassage(SpriteRenderer geom, float rot, bool xFLip, bool yFlip)
	{
		geom.transform.rotation = Quaternion.Euler(0f, 0f, rot);
		if (rot == 90f)
		{
			geom.transform.Translate(0.04f, 0f, 0f);
		}
		if (rot == 180f)
		{
			geom.transform.Translate(-0.04f, -0.04f, 0f);
		}
		if (rot == 270f)
		{
			geom.transform.Translate(-0.04f, 0f, 0f);
		}
		if (xFLip)
		{
			geom.transform.Translate(0.04f, 0f, 0f, Space.World);
		}
		if (yFlip)
		{
			geom.transform.Translate(0f, 0.04f, 0f, Space.World);
		}
	}

	/// <summary>
	/// Instantiates under PieceAnchor at the piece's pip position and renames it to AutoId when one
	/// is given. GetComponent&lt;T&gt; looks only at the root object.
	/// </summary>
	private T CreateAndPlace<T>(GameObject prefab, AthletePuzzlePiece pieceDefinition)
	{
		GameObject instantiated = Object.Instantiate(prefab);
		instantiated.transform.parent = PieceAnchor.transform;
		instantiated.transform.localPosition = PipsToLocal(pieceDefinition.XPos, pieceDefinition.YPos);
		if (!string.IsNullOrEmpty(pieceDefinition.AutoId))
		{
			instantiated.name = pieceDefinition.AutoId;
		}
		return instantiated.GetComponent<T>();
	}

	/// <summary>
	/// One pip is 0.18 local units, so (10, 5) maps to (1.8, 0.9, 0).
	/// </summary>
	private Vector3 PipsToLocal(int xPos, int yPos)
	{
		return new Vector3(0.18f * (float)xPos, 0.18f * (float)yPos, 0f);
	}

	public override void ProcessVictory()
	{
		// Puzzle 9 stops the music at 0.5 s, plays a stinger at 0.2 s, and cues a different track
		// at 5 s.
		if (CurrentPuzzleDefinition.PuzzleIndex == 9)
		{
			StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
			{
				Jukebox.Get().CueMusic(null, true);
			}, 0.5f));
			StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
			{
				Jukebox.Get().Play("StingerAthlete", SoundType.Stinger);
			}, 0.2f));
			StartCoroutine(Helpers.CallThisMethodInSeconds(delegate
			{
				Jukebox.Get().CueMusic(AthleteJukebox.Get().BadTrack, true);
			}, 5f));
		}
		// For languages other than English, the disgraceText label fades in at 2 s, fades out at 8
		// s, and is then deactivated.
		if (CurrentPuzzleDefinition.PuzzleIndex == 16 && LocalizationManager.CurrentLanguage != "English")
		{
			disgraceText.gameObject.SetActive(value: true);
			disgraceText.SetA(0f);
			disgraceText.DOFade(1f, 0.1f).SetDelay(2f);
			disgraceText.DOFade(0f, 0.1f).SetDelay(8f).OnComplete(delegate
			{
				disgraceText.gameObject.SetActive(value: false);
			});
		}
		if (CurrentPuzzleDefinition.PuzzleIndex == 18)
		{
			// The flag is set before base.ProcessVictory runs. FinalEnd then plays the closing
			// sequence.
			HandlingNarrationProgressInCode = true;
			StartCoroutine(FinalEnd());
		}
		// Undoes the cursor hiding done for puzzles 17 and 18.
		Cursor.visible = true;
		base.ProcessVictory();
	}

	/// <summary>
	/// Blocks input, creates a token that survives the scene change, and starts loading MirrorRoom
	/// with activation held back. It plays timed narration, zooms and letterboxes the camera, fades
	/// to black, and activates the loaded scene after about 45 s of waits.
	/// </summary>
	private IEnumerator FinalEnd()
	{
		InputDefender.Get().RaiseTotalBlock();
		Jukebox.Get().CueEpilogue("AthleteEpilogue");
		GameObject token = new GameObject("StandardFinishMirrorToken");
		Object.DontDestroyOnLoad(token);
		MirrorRoomToken mirrorRoomToken = token.AddComponent<MirrorRoomToken>();
		mirrorRoomToken.SourceDiorama = DioramaType.Athlete;
		mirrorRoomToken.DidComplete = true;
		AsyncOperation loadOp = SceneManager.LoadSceneAsync("MirrorRoom");
		loadOp.allowSceneActivation = false;
		ThePlayer.Get().SetProgress(DioramaType.Athlete, 99);
		yield return new WaitForSeconds(5f);
		NarrationController.Get().GoWith("And that's how I got here.", "AthleteNarration36");
		yield return new WaitForSeconds(8f);
		NarrationController.Get().GoWith("I just didn't want to let anyone down.", "AthleteNarration37");
		Camera mainCamera = Camera.main;
		float photoSize = 5.6f;
		float cameraXSize = CameraLoader.Get().GetCameraXSize();
		// The camera zoom scales the ortho size by photoSize over the camera's x size. With an x
		// size of 11.2 the factor is 0.5, so the size halves over 12 s.
		float modificationRequired = photoSize / cameraXSize;
		float endValue = mainCamera.orthographicSize * modificationRequired;
		mainCamera.DOOrthoSize(endValue, 12f);
		Object.FindObjectOfType<eeLetterbox>().GoWithGap(1.6f, 15f);
		BossMan.Get().EnderViewfinder.DOFade(0f, 1.5f);
		yield return new WaitForSeconds(6f);
		NarrationController.Get().GoWith("I should never have taken the drugs.", "AthleteNarration38");
		yield return new WaitForSeconds(6f);
		NarrationController.Get().GoWith("I should never have cheated.", "AthleteNarration39");
		yield return new WaitForSeconds(5f);
		NarrationController.Get().GoWith("I should have just quit.", "AthleteNarration40");
		yield return new WaitForSeconds(6f);
		Object.FindObjectOfType<NarrationController>().Disappear();
		yield return new WaitForSeconds(6f);
		Object.FindObjectOfType<FadeToBlacker>().Go();
		yield return new WaitForSeconds(3f);
		loadOp.allowSceneActivation = true;
	}

	/// <summary>
	/// Lazy lookup: a scene search runs only while instance is null.
	/// </summary>
	public static AthletePuzzleController Get()
	{
		if (instance == null)
		{
			instance = Object.FindObjectOfType<AthletePuzzleController>();
		}
		return instance;
	}

	public void BallHasFired()
	{
		CurrentState = AthletePuzzleState.BallIsLive;
	}

	public void SetFaders(bool stateToAssume, bool instant = false)
	{
		AthleteFireSequenceFader[] fireFaders = FireFaders;
		for (int i = 0; i < fireFaders.Length; i++)
		{
			fireFaders[i].Fade(stateToAssume, instant);
		}
		if (stateToAssume)
		{
			Object.FindObjectOfType<AthleteBallLauncher>().BringBackHolder(instant);
		}
	}

	/// <summary>
	/// On a real hit, the indicator is destroyed after 2 s and the next competitor is brought in
	/// after 1 s delays. Otherwise it shakes its head and the same competitor tries again.
	/// </summary>
	public void BallTouchdown()
	{
		if (CurrentCharacterIndicator.DidRealHit)
		{
			Object.Destroy(CurrentCharacterIndicator.gameObject, 2f);
			StartCoroutine(MoveToNextCompetitorOrComplete(1f, 1f));
		}
		else
		{
			CurrentCharacterIndicator.DoShakeHead();
		}
	}

	/// <summary>
	/// Ends the puzzle when the last competitor has played, or at once for puzzles 17 and 18.
	/// Otherwise it blocks input, advances the index, runs the next competitor's intro and
	/// upgrades, places the indicator, and lowers the block.
	/// </summary>
	private IEnumerator MoveToNextCompetitorOrComplete(float afterDelay = 0f, float startDelay = 0f)
	{
		// With no competitors at all, 0 >= 0 holds and victory is processed immediately.
		if (CurrentCompetitorIndex >= CompetitorCount || CurrentPuzzleDefinition.PuzzleIndex == 17 || CurrentPuzzleDefinition.PuzzleIndex == 18)
		{
			CurrentCharacterIndicator.transform.parent = null;
			Object.Destroy(CurrentCharacterIndicator.gameObject, 1.2f);
			Debug.Log("LAST COMPETITOR WIN");
			ProcessVictory();
			yield break;
		}
		InputDefender.Get().RaiseTotalBlock();
		yield return new WaitForSeconds(startDelay);
		CurrentCompetitorIndex++;
		CharacterStats thisCompetitor = GetDefinition().GetStatsForCompetitorWithIndex(CurrentCompetitorIndex);
		AthleteCharacterIndicator identity = LiveIndicators[thisCompetitor.Identity];
		CurrentCharacterIndicator = identity;
		CurrentCharacterIndicator.PreYoureUp();
		CurrentCharacterIndicator.transform.DOLocalMoveY(-0.5f, 0.2f).SetRelative();
		CurrentCharacterIndicator.transform.DOScale(Vector3.one * 6f, 0.2f);
		yield return new WaitForSeconds(0.6f);
		CurrentLauncher.ThisCharacterFirePower = GetDefinition().GetStartPowerFor(thisCompetitor.Identity);
		CurrentLauncher.ReturnToPredictMode();
		if (GetDefinition().UpgradeEvents != null)
		{
			int accumulations = 0;
			foreach (AthleteUpgradeEvent upgradeEvent in GetDefinition().UpgradeEvents)
			{
				if (upgradeEvent.CharacterToUpgrade == thisCompetitor.Identity)
				{
					float preUpgrade = CurrentLauncher.ThisCharacterFirePower;
					float newPower = upgradeEvent.NewPower;
					FinalPowers[upgradeEvent.CharacterToUpgrade] = upgradeEvent.NewPower;
					LiveIndicators[upgradeEvent.CharacterToUpgrade].DoLevelUpEffect(accumulations);
					StartCoroutine(PowerUpgrade(CurrentLauncher.ThisCharacterFirePower, newPower));
					float t = (float)accumulations / 15f;
					float accumulationTime = Curves.easeOutSine(0f, 0.7f, t);
					yield return new WaitForSeconds(0.7f - accumulationTime);
					accumulations++;
				}
			}
		}
		yield return new WaitForSeconds(afterDelay);
		CurrentCharacterIndicator.transform.parent = PieceAnchor.transform;
		CurrentCharacterIndicator.YourUp(PipsToLocal(thisCompetitor.Location.First, thisCompetitor.Location.Second));
		// The first competitor's turn leaves the faders as they are. Later turns bring the faders
		// back in.
		if (CurrentCompetitorIndex != 1)
		{
			SetFaders(stateToAssume: true);
		}
		yield return new WaitForSeconds(0.5f);
		InputDefender.Get().LowerTotalBlock();
	}

	/// <summary>
	/// Returns the ball to the launcher and puts the launcher back into prediction mode.
	/// </summary>
	public void ForceBallReset()
	{
		CurrentLauncher.JuicyBallReturn();
		CurrentLauncher.ReturnToPredictMode();
	}

	public void ResetPingers()
	{
		foreach (AthletePinger pinger in PingerList)
		{
			pinger.Reset();
		}
	}

	public void DoPingerCooldowns()
	{
		foreach (AthletePinger pinger in PingerList)
		{
			pinger.DoCooldowns();
		}
	}

	public void DoIndicatorPrepForReal()
	{
		// Below puzzle 17 only the current competitor prepares to fire. From 17 on, every
		// indicator does.
		if (GetDefinition().PuzzleIndex < 17)
		{
			CurrentCharacterIndicator.PrepForRealFire();
			return;
		}
		foreach (KeyValuePair<AthleteCharacterIdentity, AthleteCharacterIndicator> liveIndicator in LiveIndicators)
		{
			liveIndicator.Value.PrepForRealFire();
		}
	}

	public void ResetIndicatorTriggers()
	{
		// These two trigger methods switch to all indicators from puzzle 16 on, one puzzle earlier
		// than DoIndicatorPrepForReal.
		if (GetDefinition().PuzzleIndex < 16)
		{
			CurrentCharacterIndicator.ResetTriggers();
			return;
		}
		foreach (KeyValuePair<AthleteCharacterIdentity, AthleteCharacterIndicator> liveIndicator in LiveIndicators)
		{
			liveIndicator.Value.ResetTriggers();
		}
	}

	public void UpdateTentativeIndicatorTriggers()
	{
		if (GetDefinition().PuzzleIndex < 16)
		{
			CurrentCharacterIndicator.UpdateTentativeTriggers();
			return;
		}
		foreach (KeyValuePair<AthleteCharacterIdentity, AthleteCharacterIndicator> liveIndicator in LiveIndicators)
		{
			liveIndicator.Value.UpdateTentativeTriggers();
		}
	}

	/// <summary>
	/// Marks the ball live and fades the fire-sequence faders out. SetFaders with false does not
	/// bring back the launcher holder.
	/// </summary>
	public void GoLive()
	{
		CurrentState = AthletePuzzleState.BallIsLive;
		SetFaders(stateToAssume: false);
	}
}
