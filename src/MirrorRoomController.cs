/*
 * Runs a hub scene that shows five diorama slots according to saved progress and, once every
 * diorama is done, switches to a final choosing phase. Start builds the slot and controller
 * dictionaries, derives CompletionStatus from the player's saved unlock levels, applies developer
 * overrides and then routes either to slot choosing or to the final choice. A MirrorRoomToken in
 * the scene marks a return from a diorama: DoTokenStart plays the return sequence, marks that
 * diorama completed and unlocks the next one in a fixed chain. In the choice phase
 * StepperProgresses counts the picks each diorama has won, each win moves that character one
 * position along its path, and a count of three starts the pre-credit sequence. InputDefender's
 * total block is raised during sequences and lowered when the slots become interactive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MirrorRoomController : MonoBehaviour
{

	public SpriteRenderer MainBackground;

	public MirrorRoomSlot AlchemistSlot;
	public MirrorRoomSlot AthleteSlot;
	public MirrorRoomSlot JailerSlot;
	public MirrorRoomSlot JournalistSlot;
	public MirrorRoomSlot PreventerSlot;

	/// <summary>
	/// Filled in InitValues, so anything that indexes it before Start has run finds it null.
	/// </summary>
	public Dictionary<DioramaType, MirrorRoomSlot> SlotLookup;

	/// <summary>
	/// After InitValues this holds an entry for each of the five diorama types, and every method
	/// here that indexes it by type relies on that.
	/// </summary>
	public Dictionary<DioramaType, DioramaCompletionStatus> CompletionStatus;

	public SpriteRenderer FadeInBlacker;

	/// <summary>
	/// NonSerialized keeps the inspector from setting this flag, so it stays false unless code
	/// changes it.
	/// </summary>
	[System.NonSerialized]
	public bool DEV_PERMISSIVE_MODE;

	/// <summary>
	/// Private bools default to false, so DoDevOverrides changes nothing unless these are set in
	/// code.
	/// </summary>
	private bool DEV_ENDERTRANSITION;

	private bool DEV_STARTATCHOICE;
	private bool DEV_STARTATALMOSTFINAL;

	private bool DEMO_RESTRICT_MODE;

	public Canvas MainCameraCanvas;
	public SettingsMenu LiveSettings;

	/// <summary>
	/// Each list is indexed by that diorama's StepperProgresses count, and DoWinnerAscent can raise
	/// a count to 3 before repositioning, so each list needs at least four entries (indices 0 to
	/// 3).
	/// </summary>
	public List<Vector3> AthletePositions;
	public List<Vector3> JailerPositions;
	public List<Vector3> JournalistPositions;
	public List<Vector3> PreventerPositions;
	public List<Vector3> AlchemistPositions;

	public FinalChoice FinalChooser;

	public GameObject ExposureBar;
	public Image ExposureHider;

	/// <summary>
	/// When true, LoadSlotsToCompletionStatus enables every slot's SearchBox; Start sets it when
	/// the save reports full completion.
	/// </summary>
	public bool AllowReplayingExisting;

	public AlchemistPuzzleController AlchemistControllerPack;
	public AthletePuzzleController AthleteControllerPack;
	public JailerPuzzleController JailerControllerPack;
	public JournalistPuzzleController JournalistControllerPack;
	public PreventerPuzzleController PreventerControllerPack;

	public bool ChoiceMode;

	public TMPro.TMP_Text TaleText;

	public GameObject ViewfinderBlackBitsParent;
	public Image ViewfinderFramer;

	public FinalChoice FinalChoicePrefab;

	public SpriteRenderer BasePhotograph;

	public Animator MirrorAnim;

	public CreditRunner CreditRunner;
	public PreCreditRunner PreCreditRunner;

	/// <summary>
	/// Cached by Get on first use.
	/// </summary>
	public static MirrorRoomController instance = null;

	public Dictionary<DioramaType, PuzzleControllerBase> ControllerLookup = new Dictionary<DioramaType, PuzzleControllerBase>();

	/// <summary>
	/// Counts how many final-choice picks each diorama has won; it indexes the position lists, and
	/// the sum of all counts selects the next choice package.
	/// </summary>
	public Dictionary<DioramaType, int> StepperProgresses = new Dictionary<DioramaType, int>();

	// Use this for initialization
	void Start()
	{
		// InitValues must run before CalculateCompletionStatusFromData, because CheckStatus writes
		// into the dictionary it creates. Dev overrides come after the saved data so they replace
		// it.
		FindObjectOfType<MirrorRoomInputHandler>().Init(this);
		InitValues();
		CalculateCompletionStatusFromData();
		DoDevOverrides();

		// Applied after the dev overrides, so the demo restriction wins over them.
		if(DEMO_RESTRICT_MODE)
		{
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Hidden;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Hidden;
		}

		ControllerLookup[DioramaType.Alchemist] = AlchemistControllerPack;
		ControllerLookup[DioramaType.Athlete] = AthleteControllerPack;
		ControllerLookup[DioramaType.Jailer] = JailerControllerPack;
		ControllerLookup[DioramaType.Journalist] = JournalistControllerPack;
		ControllerLookup[DioramaType.Preventer] = PreventerControllerPack;

		PlayerData playerData = ThePlayer.Get().data;
		bool allComplete = CompletionStatus[DioramaType.Alchemist] == DioramaCompletionStatus.Completed &&
			CompletionStatus[DioramaType.Athlete] == DioramaCompletionStatus.Completed &&
			CompletionStatus[DioramaType.Journalist] == DioramaCompletionStatus.Completed &&
			CompletionStatus[DioramaType.Jailer] == DioramaCompletionStatus.Completed &&
			CompletionStatus[DioramaType.Preventer] == DioramaCompletionStatus.Completed;
		MirrorRoomToken returnToken = FindObjectOfType<MirrorRoomToken>();

		Debug.Log("allcomplete -> " + allComplete + " token-> " + (returnToken != null));


		// Full completion takes precedence over everything else: the player returns to slot
		// choosing with replay enabled, even if all five are complete.
		if (playerData.FullCompletion)
		{
			AllowReplayingExisting = true;
			LoadToSlotChoosing();
			return;
		}

		// With a token present, control goes through slot choosing instead, where DoTokenStart
		// plays the return; a Preventer return there leads on to TransitionToTheChoice.
		if (allComplete && returnToken == null)
		{
			Debug.Log("Finished all and no token, loading to the choice");
			LoadToTheChoice();
			return;
		}


		Debug.Log("Unfinished progress loading to slot choosing");
		LoadToSlotChoosing();
	}

    /// <summary>
    /// Only the first flag that is set applies. Ender transition leaves Preventer Available and
    /// creates a Preventer token marked complete, so Start sees allComplete false, finds the token
    /// and plays the Preventer return into the transition. Almost-final seeds FinalChoices with
    /// Alchemist 2, Athlete 2, Preventer 1 and Journalist 1, so the next Alchemist or Athlete win
    /// reaches three; it also clears FullCompletion so Start does not bypass the choice.
    /// </summary>
    private void DoDevOverrides()
    {
		if(DEV_PERMISSIVE_MODE)
		{
			Debug.Log("Dev mode enabled. Starting at full permissive");
			CompletionStatus = new Dictionary<DioramaType, DioramaCompletionStatus>();
			CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Available;
			CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Available;
			CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Available;
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Available;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Available;
		}
		else if(DEV_ENDERTRANSITION)
		{
			Debug.Log("Dev mode enabled. Starting at ender transition");
			CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Available;

			CreateTestToken();
		}
		else if(DEV_STARTATCHOICE)
		{
			Debug.Log("Dev mode enabled. Starting at choice");
			CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Completed;
		}
		else if(DEV_STARTATALMOSTFINAL)
		{
			Debug.Log("Dev mode enabled. Starting at choice");
			CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Completed;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Completed;

			PlayerData playerData = ThePlayer.Get().data;
			playerData.FinalChoices = new List<DioramaType>{
				DioramaType.Alchemist, 
				DioramaType.Preventer,
				DioramaType.Alchemist, 
				DioramaType.Journalist,
				DioramaType.Athlete,
				DioramaType.Athlete,
			};

			ThePlayer.Get().data.FullCompletion = false;
		}
	}

    /// <summary>
    /// Sets the end framing of TransitionToTheChoice at once without tweens: background scale 6,
    /// viewfinder scale 3, camera at (0, 0.7, -100). The jukebox is kept across scene loads so the
    /// theme keeps playing.
    /// </summary>
    private void LoadToTheChoice()
    {
		Jukebox.Get().CueMusic(Jukebox.Get().GetClip("PhotographsTheme"), true);
        DontDestroyOnLoad(Jukebox.Get().gameObject);

        InputDefender.Get().RaiseTotalBlock();
		float scaleMod = 1;
		MainBackground.transform.localScale = Vector3.one * 6 * scaleMod;
		WebcamShower.Get().TurnOn();
        if (CameraLoader.Get().IsLandscape())
        {
			ExposureBar.gameObject.SetActive(false);
        }
		ViewfinderBlackBitsParent.transform.localScale = Vector3.one * 3;
		Camera.main.transform.position = new Vector3(0, 0.7f, -100);

		// Skip tokens are checked in the order Alchemist, Athlete, Jailer, Journalist, Preventer.
		// The first one found sets the credit runner's identity, activates it and returns before
		// any choice setup.
		var possibleMagicToken = GameObject.Find("MagicSkipTokenAlchemist");
		if(possibleMagicToken != null)
		{
			CreditRunner.identity = DioramaType.Alchemist;
			CreditRunner.gameObject.SetActive(true);
			return;
		}
		else
		{
			possibleMagicToken = GameObject.Find("MagicSkipTokenAthlete");
			if(possibleMagicToken != null)
			{
				CreditRunner.identity = DioramaType.Athlete;
				CreditRunner.gameObject.SetActive(true);
				return;
			}
			else
			{
				possibleMagicToken = GameObject.Find("MagicSkipTokenJailer");
				if(possibleMagicToken != null) 
                {
					CreditRunner.identity = DioramaType.Jailer;
					CreditRunner.gameObject.SetActive(true);
					return;
				}
				else
				{
					possibleMagicToken = GameObject.Find("MagicSkipTokenJournalist");
					if(possibleMagicToken != null)
					{
						CreditRunner.identity = DioramaType.Journalist;
						CreditRunner.gameObject.SetActive(true);
						return;
					}
					else
					{
						possibleMagicToken = GameObject.Find("MagicSkipTokenPreventer");
						if(possibleMagicToken != null)
						{
							CreditRunner.identity = DioramaType.Preventer;
							CreditRunner.gameObject.SetActive(true);
							return;
						}
					}
				}
			}
		}



		// Sprites are detached from their slots so the world positions set later do not depend on
		// slot transforms; they are shown in plain white, the Preventer sprite is unflipped and
		// the pedestals are hidden.
		foreach(var givenSlot in SlotLookup.Values)
        {
			givenSlot.CharacterSprite.transform.parent = null;
			givenSlot.CharacterSprite.enabled = true;
			givenSlot.CharacterSprite.color = Color.white;
			if(SlotLookup[DioramaType.Preventer].CharacterSprite)
            {
				SlotLookup[DioramaType.Preventer].CharacterSprite.flipX = false;
			}
			givenSlot.Pedestal.enabled = false;
        }
		
		// Counts must be zeroed first, because ++ reads the entry and fails on a missing key.
		// Saved picks [Alchemist, Athlete, Alchemist] then give Alchemist 2, Athlete 1 and 0 for
		// the others.
		InitEmptyStepperDict();

		List<DioramaType> pickedDioramas = ThePlayer.Get().data.FinalChoices;

        if (pickedDioramas != null)
        {
			foreach(DioramaType diorama in pickedDioramas)
            {
				StepperProgresses[diorama]++;
			}
        }

		SetStepperCharacterPositions();
		InitChoiceControllers();
		Debug.Log("gen next");
		StartCoroutine(GenerateNextChoice());
    }

    /// <summary>
    /// If any count has reached three, control goes to RollCredits and no further choice is
    /// generated; the first such entry found while enumerating is the one passed.
    /// </summary>
    private void PrepareNextChoice()
    {
        foreach (var stepperPair in StepperProgresses)
        {

			if (stepperPair.Value >= 3)
			{

				RollCredits(stepperPair.Key);
				return;
			}
        }
		StartCoroutine(GenerateNextChoice());
    }

	private void RollCredits(DioramaType stepperKey)
    {
		Debug.Log("hit three! rolling credits!");
    }


    /// <summary>
    /// After a 2 second pause, the counts are summed to get the order index: counts 2, 1, 0, 0, 0
    /// request package 3. Each call makes a new chooser from the prefab and overwrites the
    /// FinalChooser reference.
    /// </summary>
    private IEnumerator GenerateNextChoice()
    {
		ChoiceMode = true;
		
		yield return new WaitForSeconds(2);

		int totalStepsTaken = 0;
		foreach(var progress in StepperProgresses)
        {
			totalStepsTaken += progress.Value;
        }

		FinalChoiceDataPackage package = FinalChoiceProvider.Get().GetPackageByOrder(totalStepsTaken);

		FinalChooser = Instantiate(FinalChoicePrefab);
		FinalChooser.gameObject.SetActive(true);
		FinalChooser.GoWith(package);
    }

    /// <summary>
    /// A generic skip token diverts straight to the choice, before music or slot setup.
    /// </summary>
    void LoadToSlotChoosing()
    {
		var possibleMagicToken = GameObject.Find("MagicSkipToken");
		if(possibleMagicToken != null)
		{
			LoadToTheChoice();
			return;
		}
		Jukebox.Get().CueMusic(Jukebox.Get().MirrorRoomTone, true);
        DontDestroyOnLoad(Jukebox.Get().gameObject);
		// Unlocks are inferred before the slots load, so a newly completed diorama's successor is
		// already Available.
		InferUnlockStatus();
		
		MirrorRoomToken returnToken = FindObjectOfType<MirrorRoomToken>();

		if(returnToken != null)
		{
			StartCoroutine(DoTokenStart(returnToken));

		}
		else 
		{
			InputDefender.Get().LowerTotalBlock();
			LoadSlotsToCompletionStatus();
		}
	}

    /// <summary>
    /// Input stays blocked for the whole sequence. A completed return loads the slots with
    /// delayHolo and covers the screen in black; a non-completed return only fades in quickly and
    /// unblocks.
    /// </summary>
    private IEnumerator DoTokenStart(MirrorRoomToken token)
    {
        InputDefender.Get().RaiseTotalBlock();
		if(token.DidComplete)
        {
            LoadSlotsToCompletionStatus(true);
            FadeInBlacker.enabled = true;
			FadeInBlacker.SetA(1);

            if (CameraLoader.Get().IsLandscape())
            {
                ExposureBar.gameObject.SetActive(true);
                ExposureHider.gameObject.SetActive(true);
                ExposureHider.SetA(1);
            }

            if(token.SourceDiorama == DioramaType.Preventer)
            {

            }
			else
			{
				yield return new WaitForSeconds(1);

				// The poem term is split on newlines, with one line per diorama: Alchemist 0,
				// Athlete 1, Jailer 2, Journalist 3. The text must therefore have at least four
				// lines.
				TaleText.SetTerm("x_poem");
				string loced = TaleText.text;
				Debug.Log("loceced to " + loced);
				string[] split = loced.Split('\n');

				string baseText = string.Empty;
				string postText = string.Empty;
				string newText = string.Empty;

				if(token.SourceDiorama == DioramaType.Alchemist)
				{
					baseText = string.Empty;
					newText = split[0];
					postText = "<#00000000>\n" + split[1] + "\n" + split[2] + "\n" + split[3];
				}

				if(token.SourceDiorama == DioramaType.Athlete)
				{
					baseText = split[0] + '\n';
					newText = split[1];
					postText = "<#00000000>\n" + split[2] + "\n" + split[3];
				}

				if(token.SourceDiorama == DioramaType.Jailer)
				{
					baseText = split[0] + '\n' + split[1] + '\n';
					newText = split[2];
					postText = "<#00000000>\n" + split[3];
				}

				if(token.SourceDiorama == DioramaType.Journalist)
				{
					baseText = split[0] + '\n' + split[1] + '\n' + split[2] + '\n' ;
					newText = split[3];
					postText = string.Empty;
				}

				TaleText.SetText(baseText + "<#00000000>" + newText + postText);
				TaleText.gameObject.SetActive(true);
                TaleText.SetA(0);
                TaleText.DOFade(1, 0.2f);
				yield return new WaitForSeconds(3);

				// Over 2 seconds only the new line's alpha rises from 0 toward 255 and is written
				// as two hex digits. At prog 1 it is 0.5 × 255 = 127.5, which RoundToInt makes
				// 128, giving "<#FFFFFF80>". postText keeps its own transparent tag, so later
				// lines stay hidden.
				float prog = 0;
				TaleText.transform.DOLocalMoveY(0.0003f, 2).SetRelative(true);
				while(prog < 2)
				{
					float currentProgress = prog / 2;
					int integraled = Mathf.RoundToInt(currentProgress * 255);
					string alpha = string.Format("{0:X2}", integraled);
					string outputText = baseText + "<#FFFFFF" + alpha + ">" + newText + postText;
					TaleText.SetText(outputText);
					prog += Time.deltaTime;
					yield return null;
				}
			
				yield return new WaitForSeconds(6);
			}
			// This fade-out runs for every completed return, Preventer included, which skips the
			// poem above.
			TaleText.DOFade(0, 1).OnComplete(() => 
			{
				TaleText.gameObject.SetActive(false);
			});
			FadeInBlacker.DOFade(0, 1).OnComplete(() => 
			{
				FadeInBlacker.enabled = false;
			});

            ExposureHider.DOFade(0, 1);

			yield return new WaitForSeconds(0.2f);
			 
			// Marking the diorama completed and re-inferring unlocks its successor before the
			// beam-in shows the slots.
			CompletionStatus[token.SourceDiorama] = DioramaCompletionStatus.Completed;
			InferUnlockStatus();

            InputDefender.Get().RaiseTotalBlock();
            // The callback runs when the beam-in ends: a Preventer return moves on to the final
            // choice, and any other return unblocks input and refreshes the slots.
            SlotLookup[token.SourceDiorama].BeamIn(()=> 
			{
				if(token.SourceDiorama == DioramaType.Preventer)
                {
					StartCoroutine(TransitionToTheChoice());
				}
				else
				{
					InputDefender.Get().LowerTotalBlock();
					LoadSlotsToCompletionStatus();
				}
			});
		}
		else
        {
			FadeInBlacker.enabled = true;
			FadeInBlacker.SetA(1);
			FadeInBlacker.DOFade(0, 0.2f).OnComplete(()=> 
			{
				FadeInBlacker.enabled = false;
			});

			if(CameraLoader.Get().IsLandscape())
            {
				ExposureBar.gameObject.SetActive(true);
				ExposureHider.gameObject.SetActive(true);
				ExposureHider.SetA(1);
				ExposureHider.DOFade(0, 0.2f);
            }

            InputDefender.Get().LowerTotalBlock();
            LoadSlotsToCompletionStatus();
		}


		// Reached after either branch, so the token is not found again on later lookups.
		Destroy(token.gameObject);
	}

    /// <summary>
    /// Tweens toward the same framing LoadToTheChoice sets at once: background to scale 6 linearly
    /// over 12 s, viewfinder to 3, camera to (0, 0.7, -100) over 6 s.
    /// </summary>
    private IEnumerator TransitionToTheChoice()
    {
        InitChoiceControllers();
        if (CameraLoader.Get().IsLandscape())
        {
            ExposureHider.gameObject.SetActive(true);
            ExposureHider.DOFade(1, 0.1f).OnComplete(()=> 
			{
				ExposureBar.gameObject.SetActive(false);
			}).SetDelay(0.2f);
        }

        yield return new WaitForSeconds(1);
        float targetScaleMod = 1;
        MainBackground.transform.DOScale(Vector3.one * 6 * targetScaleMod, 12).SetEase(Ease.Linear);
        ViewfinderBlackBitsParent.transform.DOScale(Vector3.one * 3 * targetScaleMod, 12);
        yield return new WaitForSeconds(1);

		WebcamShower.Get().TurnOn();
        Camera.main.transform.DOMove(new Vector3(0, 0.7f, -100),6, false);
		yield return new WaitForSeconds(2);
		Jukebox.Get().CueMusic(Jukebox.Get().GetClip("PhotographsTheme"), true);

        // Each character flashes out after 0 to 2 s and each pedestal after 4 to 5 s, and
        // characters reappear 9.5 to 10.5 s after this loop.
        foreach (var givenSlot in SlotLookup.Values)
        {
			float appearDelay = Random.Range(0,2f);
			var appearEmissary = givenSlot.CharacterSprite.gameObject.AddComponent<RapidFlashOut>();
			appearEmissary.BaseScale = 3;
			appearEmissary.Go(appearDelay, "smoke_whoosh_12", 1);


			float pedestalAppearDelay = 4 + Random.Range(0,1f);
			var pedestalAppearEmissary = givenSlot.Pedestal.gameObject.AddComponent<RapidFlashOut>();
			pedestalAppearEmissary.BaseScale = 3;
			pedestalAppearEmissary.Go(pedestalAppearDelay, "smoke_whoosh_12", 1);



			float reappearTime = 9.5f + Random.Range(0, 1f);

			StartCoroutine(Reappear(givenSlot.CharacterSprite, reappearTime));
        }

		// The 8 s wait lets the sprites be detached and moved to position 0 before the earliest
		// reappearance at 9.5 s.
		yield return new WaitForSeconds(8f);
        foreach (var givenSlot in SlotLookup.Values)
        {
			givenSlot.CharacterSprite.transform.parent = null;
        }

		InitEmptyStepperDict();
		SetStepperCharacterPositions();

		yield return new WaitForSeconds(3);
		StartCoroutine(GenerateNextChoice());

    }

    private void InitChoiceControllers()
    {

        
    }

    /// <summary>
    /// Overwrites any existing counts, so a replay of the transition starts every character at
    /// position 0.
    /// </summary>
    private void InitEmptyStepperDict()
    {
		StepperProgresses[DioramaType.Alchemist] = 0;
        StepperProgresses[DioramaType.Athlete] = 0;
		StepperProgresses[DioramaType.Jailer] = 0;
		StepperProgresses[DioramaType.Journalist] = 0;
		StepperProgresses[DioramaType.Preventer] = 0;
	}

    /// <summary>
    /// The Preventer sprite is unflipped before it bounces back in at scale 5.
    /// </summary>
    private IEnumerator Reappear(SpriteRenderer pedestalCharacterSprite, float reappearTime)
    {
		yield return new WaitForSeconds(reappearTime);
		if (SlotLookup[DioramaType.Preventer].CharacterSprite == pedestalCharacterSprite)
		{
			pedestalCharacterSprite.flipX = false;
		}
		var ubf = pedestalCharacterSprite.gameObject.AddComponent<UpBounceFadeIn>();

		ubf.TargetXScale = 5;
		ubf.TargetYScale = 5;

		ubf.Go(0, "smooth_rollover02", 1);

	}

    /// <summary>
    /// Every character is set to scale 5 and placed at its list entry for its current count. On
    /// super-tall screens Alchemist shifts 0.3 left and Preventer 0.3 right. World positions are
    /// used because the sprites have been detached.
    /// </summary>
    private void SetStepperCharacterPositions()
    {
		SlotLookup[DioramaType.Alchemist].CharacterSprite.transform.localScale = Vector3.one * 5;
		Vector3 alchPosition = AlchemistPositions[StepperProgresses[DioramaType.Alchemist]];
        if (CameraLoader.Get().IsSuperTall())
        {
			alchPosition += Vector3.left * 0.3f;
        }

        SlotLookup[DioramaType.Alchemist].CharacterSprite.transform.position = alchPosition;
		SlotLookup[DioramaType.Athlete].CharacterSprite.transform.localScale = Vector3.one * 5;
		SlotLookup[DioramaType.Athlete].CharacterSprite.transform.position = AthletePositions[StepperProgresses[DioramaType.Athlete]];
		SlotLookup[DioramaType.Jailer].CharacterSprite.transform.localScale = Vector3.one * 5;
		SlotLookup[DioramaType.Jailer].CharacterSprite.transform.position = JailerPositions[StepperProgresses[DioramaType.Jailer]];
		SlotLookup[DioramaType.Journalist].CharacterSprite.transform.localScale = Vector3.one * 5;
		SlotLookup[DioramaType.Journalist].CharacterSprite.transform.position = JournalistPositions[StepperProgresses[DioramaType.Journalist]];
		SlotLookup[DioramaType.Preventer].CharacterSprite.transform.localScale = Vector3.one * 5;
		Vector3 preventerPosition = PreventerPositions[StepperProgresses[DioramaType.Preventer]];
		if (CameraLoader.Get().IsSuperTall())
		{
			preventerPosition += Vector3.right * 0.3f;
		}

		SlotLookup[DioramaType.Preventer].CharacterSprite.transform.position = preventerPosition;
	}


    void CalculateCompletionStatusFromData()
    {
		CheckStatus(DioramaType.Alchemist, ThePlayer.Get().data.AlchemistLatestUnlocked);
		CheckStatus(DioramaType.Athlete, ThePlayer.Get().data.AthleteLatestUnlocked);
		CheckStatus(DioramaType.Jailer, ThePlayer.Get().data.JailerLatestUnlocked);
		CheckStatus(DioramaType.Journalist, ThePlayer.Get().data.JournalistLatestUnlocked);
		CheckStatus(DioramaType.Preventer, ThePlayer.Get().data.PreventerLatestUnlocked);
	}

	/// <summary>
	/// A saved level above 0 makes the diorama Available and exactly 99 makes it Completed; 0 or
	/// below leaves the Hidden status from InitValues. For example, 5 gives Available and 99 gives
	/// Completed.
	/// </summary>
	void CheckStatus(DioramaType dtype, int currentsituation)
    {
		if(currentsituation > 0)
        {
			CompletionStatus[dtype] = DioramaCompletionStatus.Available;
        }

		if(currentsituation == 99)
        {
			CompletionStatus[dtype] = DioramaCompletionStatus.Completed;
		}
    }

    /// <summary>
    /// The debug token claims a completed Preventer run, which drives the ender transition.
    /// </summary>
    private void CreateTestToken()
    {
		GameObject tokenObject = new GameObject("Debug MirrorRoom Token");
		MirrorRoomToken tokenComponent = tokenObject.AddComponent<MirrorRoomToken>();
		tokenComponent.SourceDiorama = DioramaType.Preventer;
		tokenComponent.DidComplete = true;
    }

    /// <summary>
    /// Every slot and status starts Hidden; later steps only raise these.
    /// </summary>
    void InitValues()
    {
		CompletionStatus = new Dictionary<DioramaType, DioramaCompletionStatus>();

		SlotLookup = new Dictionary<DioramaType, MirrorRoomSlot>();
		SlotLookup[DioramaType.Alchemist] = AlchemistSlot;
        SlotLookup[DioramaType.Athlete] = AthleteSlot;
		SlotLookup[DioramaType.Jailer] = JailerSlot;
		SlotLookup[DioramaType.Journalist] = JournalistSlot;
		SlotLookup[DioramaType.Preventer] = PreventerSlot;

		foreach(var slotPair in SlotLookup)
        {
			slotPair.Value.LoadTo(DioramaCompletionStatus.Hidden);
			CompletionStatus[slotPair.Key] = DioramaCompletionStatus.Hidden;
        }
	}

    /// <summary>
    /// Pushes each status to its slot, with delayHolo passed through from the completed-return
    /// path.
    /// </summary>
    void LoadSlotsToCompletionStatus(bool delayHolo = false)
    {
        foreach (var statusPair in CompletionStatus)
        {
			DioramaCompletionStatus status = statusPair.Value;
			SlotLookup[statusPair.Key].LoadTo(status, delayHolo);
            if (AllowReplayingExisting)
            {
				SlotLookup[statusPair.Key].SearchBox.enabled = true;
            }
        }
    }

    /// <summary>
    /// Unlocks follow the chain Alchemist, Athlete, Jailer, Journalist, Preventer in a single pass,
    /// so one call can cascade: with Alchemist and Athlete Completed and Jailer Hidden, Jailer
    /// becomes Available. Only Hidden entries are raised, and Alchemist is always at least
    /// Available. Demo mode then forces Journalist and Preventer to Hidden even if they were
    /// completed.
    /// </summary>
    void InferUnlockStatus()
    {
        if (CompletionStatus[DioramaType.Alchemist] == DioramaCompletionStatus.Hidden)
        {
			CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Available;
        }

        if (CompletionStatus[DioramaType.Alchemist] == DioramaCompletionStatus.Completed && CompletionStatus[DioramaType.Athlete] == DioramaCompletionStatus.Hidden)
        {
			CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Available;
		}

		if (CompletionStatus[DioramaType.Athlete] == DioramaCompletionStatus.Completed && CompletionStatus[DioramaType.Jailer] == DioramaCompletionStatus.Hidden)
		{
			CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Available;
		}

		if (CompletionStatus[DioramaType.Jailer] == DioramaCompletionStatus.Completed && CompletionStatus[DioramaType.Journalist] == DioramaCompletionStatus.Hidden)
		{
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Available;
		}

		if (CompletionStatus[DioramaType.Journalist] == DioramaCompletionStatus.Completed && CompletionStatus[DioramaType.Preventer] == DioramaCompletionStatus.Hidden)
		{
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Available;
		}

		if (DEMO_RESTRICT_MODE)
		{
			CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Hidden;
			CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Hidden;
		}
	}

	/// <summary>
	/// Builds a fresh status map in which only Alchemist is Available.
	/// </summary>
	void GenerateStartValues()
    {
		CompletionStatus = new Dictionary<DioramaType, DioramaCompletionStatus>();
		CompletionStatus[DioramaType.Alchemist] = DioramaCompletionStatus.Available;
		CompletionStatus[DioramaType.Athlete] = DioramaCompletionStatus.Hidden;
		CompletionStatus[DioramaType.Jailer] = DioramaCompletionStatus.Hidden;
		CompletionStatus[DioramaType.Journalist] = DioramaCompletionStatus.Hidden;
		CompletionStatus[DioramaType.Preventer] = DioramaCompletionStatus.Hidden;
	}

	/// <summary>
	/// Points 0.3 above the Alchemist slot until Alchemist is completed, and returns the origin
	/// after that.
	/// </summary>
	public Vector3 GetHintTarget()
    {

		if(CompletionStatus[DioramaType.Alchemist] != DioramaCompletionStatus.Completed)
        {
			return AlchemistSlot.transform.position + new Vector3(0,0.3f, 0);
		}

		return Vector3.zero;
    }

    /// <summary>
    /// Looks up the controller in the scene on first use and caches it.
    /// </summary>
    public static MirrorRoomController Get()
    {
        if(instance == null)
        {
			instance = FindObjectOfType<MirrorRoomController>();
        }

		return instance;
    }

    /// <summary>
    /// Entry point the chooser calls with the winning diorama.
    /// </summary>
    public void NotifyChoiceWinner(DioramaType winnerId)
    {
		StartCoroutine(DoWinnerAscent(winnerId));
    }

	

	/// <summary>
	/// After 3 s the winner flashes out; 1 s later its count is incremented, it is moved one step
	/// along its path and it bounces back in.
	/// </summary>
	IEnumerator DoWinnerAscent(DioramaType winnerId)
    {
		yield return new WaitForSeconds(3);
		Debug.Log("ascending");
		var sprite = SlotLookup[winnerId].CharacterSprite;

        var rfo = sprite.gameObject.AddComponent<RapidFlashOut>();
        rfo.BaseScale = 5;
        rfo.Go(0, "smoke_whoosh_12", 1);

        yield return new WaitForSeconds(1);

        StepperProgresses[winnerId]++;
        SetStepperCharacterPositions();


        var ubf = sprite.gameObject.AddComponent<UpBounceFadeIn>();

        ubf.TargetXScale = 5;
        ubf.TargetYScale = 5;

        ubf.Go(0, "smooth_rollover02", 1);

		// On reaching three, input is blocked and the other characters flash out, staggered by up
		// to 0.5 s. The winner is parented to the background so it grows with the zoom to scale 8,
		// and the pre-credit runner starts after a further 6 s.
		if (StepperProgresses[winnerId] >= 3)
        {
            InputDefender.Get().RaiseTotalBlock();

            foreach (var stepperPair in StepperProgresses)
            {
                if (stepperPair.Key == winnerId)
                {
                    continue;
                }

                var emissary = SlotLookup[stepperPair.Key].CharacterSprite.gameObject.AddComponent<RapidFlashOut>();
                emissary.BaseScale = 5;
                emissary.Go(Random.Range(0, 0.5f), "smoke_whoosh_12", 1);
            }

            yield return new WaitForSeconds(0.5f);

			sprite.transform.parent = MainBackground.transform;
			MainBackground.transform.DOScale(Vector3.one * 8, 6).SetEase(Ease.Linear);

			Camera.main.transform.DOMove(new Vector3(0, 1.3f, -100), 6, false);

			MirrorAnim.enabled = true;
            yield return new WaitForSeconds(2);
            Jukebox.Get().Play("BeamAppear", SoundType.SoundEffect, 1);
            yield return new WaitForSeconds(4);

            PreCreditRunner.gameObject.SetActive(true);

            PreCreditRunner.WinnerID = winnerId;
            PreCreditRunner.PuzzleSubindex = 0;
            PreCreditRunner.DoIt(winnerId);
        }
        else
		{
			// Only picks below three are saved, so LoadToTheChoice can rebuild the counts after a
			// reload.
			ThePlayer.Get().AddFinalChoice(winnerId);

			yield return new WaitForSeconds(1);
            PrepareNextChoice();
        }
	}
}
