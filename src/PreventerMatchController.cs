/*
 * Resolves what a newly placed block does on the puzzle grid. It first looks for a combination
 * with adjacent blocks that have a recipe pair, and otherwise for a connected group of three or
 * more blocks of the same identity. TentativeScan previews the result with tweens and records it
 * in CurrentState and the tentative lists. CompleteDeposit reads that state to run CombineGroup,
 * DoMatch or DoJustPlace; each pauses LocalTimeScale, animates, then restores it and hands off to
 * falling via ppc.FallBlocks. RealtimeScanRoutine runs the same checks without a preview, adds
 * rescues of civilians or Annie on row 0, and calls CheckForControlReturn when nothing resolves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class PreventerMatchController : MonoBehaviour
{
    /// <summary>
    /// Lazily filled by Get through FindObjectOfType; Awake does not assign it.
    /// </summary>
    public static PreventerMatchController instance = null;
    /// <summary>
    /// Set by the Transition methods; CompleteDeposit branches on it, so it must reflect the latest
    /// TentativeScan.
    /// </summary>
    public MatchControllerState CurrentState;
    public PreventerPuzzleController ppc;
    public AnimationCurve JoinCurve;
    public AnimationCurve MatchFriction;

    // state
    public List<PreventerBlock> TentativeGroupOrMatch = new List<PreventerBlock>();
    /// <summary>
    /// Combo groups other than the chosen one; each list begins with the placed block and is only
    /// bounced, never combined.
    /// </summary>
    public List<List<PreventerBlock>> TentativeGroupFailures = new List<List<PreventerBlock>>();
    /// <summary>
    /// Preview tweens, some looping forever; they must be killed by ResetGrid or before a commit,
    /// or they keep moving blocks.
    /// </summary>
    public List<Tweener> TentativeTweeners = new List<Tweener>();

    /// <summary>
    /// Raised by 0.06 on every DoMatch and reset to 0.94 in CompleteDeposit, so a chain from one
    /// deposit plays 0.94, 1.00, 1.06 and so on.
    /// </summary>
    public float MatchPitch = 0.94f;
    public float RescuePitch = 0.94f;

    /// <summary>
    /// Written only through SetTime: 0 while a resolving coroutine animates, 1 once it ends.
    /// </summary>
    public float LocalTimeScale = 1f;

    private void Awake()
    {
        // Cached so the coroutines can reach the grid without looking it up each time.
        ppc = PreventerPuzzleController.Get();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Drops any existing preview, then tries combos before matches, so a combo always wins.
    /// Returns the previewed group, or null when neither is found.
    /// </summary>
    public List<PreventerBlock> TentativeScan(PreventerBlock BlockBeingPlaced)
    {
        if (CurrentState == MatchControllerState.ShowingTentativeCombination)
            TransitionToDormant();
        if (CurrentState == MatchControllerState.ShowingTentativeMatch)
            TransitionToDormant();

        // Only the first list becomes the combo; the rest are kept so CombineGroup can bounce
        // those neighbours as failed combines.
        List<List<PreventerBlock>> returnedCombos = AttemptComboGroupCreate(BlockBeingPlaced);
        if (returnedCombos != null)
        {
            TentativeGroupOrMatch = returnedCombos[0];
            // Skip(1) on a one-element list yields an empty list, not null.
            TentativeGroupFailures = returnedCombos.Skip(1).ToList();
        }
        else
        {
            TentativeGroupOrMatch = null;
            TentativeGroupFailures = null;
        }

        if (TentativeGroupOrMatch != null)
        {
            TransitionToShowingTentativeCombination(TentativeGroupOrMatch);
            return TentativeGroupOrMatch;
        }


        // Reached only when no combo exists.
        TentativeGroupOrMatch = AttemptMatchGroupCreate(BlockBeingPlaced);
        // More than two means the placed block plus at least two connected blocks of its identity.
        if (TentativeGroupOrMatch != null && TentativeGroupOrMatch.Count > 2)
        {
            Debug.Log("yes found a MG of count " + TentativeGroupOrMatch.Count);
            TransitionToShowingTentativeMatch(TentativeGroupOrMatch);
            return TentativeGroupOrMatch;
        }

        return null;
    }

    /// <summary>
    /// Clears the preview and resets the grid; the state change happens first.
    /// </summary>
    private void TransitionToDormant()
    {
        CurrentState = MatchControllerState.Dormant;
        ResetGrid();
    }

    /// <summary>
    /// Kills preview tweens and snaps every tentative block back to scale 1 and its HomePosition.
    /// Null entries are skipped because a destroyed Unity object compares equal to null. The lists
    /// are replaced with empty ones only when the group was non-null; otherwise they stay null.
    /// </summary>
    public void ResetGrid()
    {
        foreach (Tweener t in TentativeTweeners)
        {
            t.Kill();
        }

        if (TentativeGroupOrMatch != null)
        {
            foreach (PreventerBlock pb in TentativeGroupOrMatch)
            {
                if (pb == null) continue;
                pb.transform.localScale = Vector3.one * 1f;
                pb.transform.localPosition = pb.HomePosition;
            }
        
            TentativeGroupOrMatch = new List<PreventerBlock>();
            TentativeGroupFailures = new List<List<PreventerBlock>>();
        }

        TentativeTweeners.Clear();
    }

    private void TransitionToShowingTentativeCombination(List<PreventerBlock> comboGroup)
    {
        CurrentState = MatchControllerState.ShowingTentativeCombination;

        // AttemptComboGroupCreate puts the placed block at index 0, so it stays still while the
        // others lean toward it.
        PreventerBlock master = comboGroup[0];
        for (int i = 1; i < comboGroup.Count; i++)
        {
            PreventerBlock b = comboGroup[i];
            // Lerp by 0.2 targets a point 20% of the way toward the master; a block at (1,0) with
            // master at (0,0) aims for (0.8,0).
            Vector3 targetwithoffset = Vector3.Lerp(b.transform.position, master.transform.position, 0.2f);
            // SetLoops(-1) repeats forever, so only Kill in ResetGrid or a commit stops it.
            Tweener t = b.transform.DOMove(targetwithoffset, 0.75f).SetLoops(-1).SetEase(JoinCurve);
            TentativeTweeners.Add(t);
        }
    }

    /// <summary>
    /// Scales every member to 1.1 in 0.2 s as a hint that the match will fire.
    /// </summary>
    private void TransitionToShowingTentativeMatch(List<PreventerBlock> comboGroup)
    {
        CurrentState = MatchControllerState.ShowingTentativeMatch;
        foreach (PreventerBlock PB in comboGroup)
        {
            TentativeTweeners.Add(PB.transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutBack));
        }
    }


    /// <summary>
    /// A neighbour qualifies when it is not acquiring, a recipe exists for its identity with the
    /// placed block's, no wall lies between them, and the puzzle index is not 9. Qualifiers are
    /// grouped by identity. Returns null when the placed block is acquiring or nothing qualifies.
    /// </summary>
    public List<List<PreventerBlock>> AttemptComboGroupCreate(PreventerBlock blockBeingPlaced)
    {
        PreventerPuzzleController ppc = PreventerPuzzleController.Get();
        if (blockBeingPlaced.IsAcquiring) return null;

        List<PreventerBlock> canidates = new List<PreventerBlock>();
        List<PreventerBlock> neighbours = ppc.GetNeighboursFor(blockBeingPlaced);
        foreach (var neighbour in neighbours)
        {
            if (neighbour.IsAcquiring) continue;
            // The lookup is made with the neighbour's identity first and the placed block's
            // second.
            bool valid = PreventerRecipeController.Get().GetRecipePair(neighbour.identity, blockBeingPlaced.identity) != null;
            foreach (var puzzleWall in ppc.PuzzleWalls)
            {
                // Any single wall between the two cells cancels the pair, whatever the recipe
                // says.
                if (puzzleWall.Definition.IsBetween(blockBeingPlaced.loc.x, blockBeingPlaced.loc.y, neighbour.loc.x, neighbour.loc.y))
                {
                    valid = false;
                }
            }

            // Puzzle index 9 disables combining entirely.
            if (ppc.GetDefinition().PuzzleIndex == 9)
                valid = false;

            if (valid)
            {
                canidates.Add(neighbour);
            }
        }

        // SortedDictionary orders groups by PreventerTileType value, which fixes which type wins.
        // Two type A neighbours and one type B give [placed, A, A] and [placed, B]; the list of
        // the lower enum value is chosen.
        var successTypes = new SortedDictionary<PreventerTileType, List<PreventerBlock>>();
        foreach (var candidate in canidates)
        {
            if (successTypes.ContainsKey(candidate.identity))
            {
                successTypes[candidate.identity].Add(candidate);
            }
            else
            {
                Debug.Log("new success type " + candidate.identity);
                // Each new list is seeded with the placed block, so index 0 is always the master
                // and index 1 the first partner.
                successTypes[candidate.identity] = new List<PreventerBlock>() { blockBeingPlaced, candidate };
            }
        }

        var total = successTypes;
        // Returns null rather than an empty list because callers test for null.
        if (total.Count == 0) return null;

        var returnValues = total.Values.ToList();
        return returnValues;
    }

    /// <summary>
    /// Flood-fills outward from the placed block through neighbours of the same identity, honouring
    /// walls and skipping acquiring blocks. Returns null for an acquiring or civilian block.
    /// Otherwise the result always contains the placed block, possibly alone, so callers check
    /// Count.
    /// </summary>
    public List<PreventerBlock> AttemptMatchGroupCreate(PreventerBlock blockBeingPlaced)
    {
        PreventerPuzzleController ppc = PreventerPuzzleController.Get();

        List<PreventerBlock> currentGroup = new List<PreventerBlock>();
        currentGroup.Add(blockBeingPlaced);

        if (blockBeingPlaced.IsAcquiring) return null;

        List<PreventerBlock> canidates = new List<PreventerBlock>();
        // Each pass rescans every member, not just the newest, so passes grow with group size;
        // after 200 the loop stops and returns what it has.
        int worstCaseScenarioBailout = 0;
        PreventerTileType identity = blockBeingPlaced.identity;
        // Civilian blocks never form matches.
        if (PreventerBlock.IsCivilian(identity)) return null;

        while (true)
        {
            worstCaseScenarioBailout++;
            if (worstCaseScenarioBailout > 200)
            {
                Debug.LogError("loop protection invoked");
                break;
            }

            Debug.Log("scanning...");
            foreach (var block in currentGroup)
            {
                List<PreventerBlock> neighbours = ppc.GetNeighboursFor(block);
                foreach (var neighbour in neighbours)
                {
                    // Two group members that share a neighbour both reach it in one pass; it joins once.
                    if (currentGroup.Contains(neighbour) || canidates.Contains(neighbour)) continue;
                    // Acquiring blocks are already being removed by DoMatch and must not join a
                    // second group.
                    if (neighbour.IsAcquiring) continue;
                    // Matching is by exact identity with the placed block, not with the member
                    // that reached the neighbour.
                    bool valid = neighbour.identity == identity;
                    foreach (var puzzleWall in ppc.PuzzleWalls)
                    {
                        if (puzzleWall.Definition.IsBetween(block.loc.x, block.loc.y, neighbour.loc.x, neighbour.loc.y))
                        {
                            valid = false;
                        }
                    }

                    // Puzzle index 9 also disables matching; the group stays as the placed block
                    // alone and fails the count check.
                    if (ppc.GetDefinition().PuzzleIndex == 9)
                        valid = false;

                    if (valid)
                    {
                        Debug.Log("successful canjoin for  " + neighbour.name);
                        canidates.Add(neighbour);
                    }
                }
            }

            // A pass with no new blocks means the connected region is complete.
            if (canidates.Count == 0)
            {
                Debug.Log("no canidates this pass. bugging out");
                break;
            }
            else
            {
                Debug.Log("this pass found " + canidates.Count + " extras, adding");
                // New blocks are added only after the foreach ends, because changing currentGroup
                // while it is enumerated would throw.
                currentGroup.AddRange(canidates);
                canidates.Clear();
            }
        }

        return currentGroup;
    }

    /// <summary>
    /// The lookup runs once; later calls return the cached instance.
    /// </summary>
    public static PreventerMatchController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerMatchController>();
        }

        return instance;
    }

    /// <summary>
    /// Commits the placed block. Pitches reset so each deposit's chain starts low. The branch
    /// depends on the state from the last TentativeScan, so the group in TentativeGroupOrMatch is
    /// what gets combined or matched; fakeBlock itself is only used for placement sound and plain
    /// placement.
    /// </summary>
    public void CompleteDeposit(PreventerBlock fakeBlock)
    {
        MatchPitch = 0.94f;
        RescuePitch = 0.94f;
        Debug.Log($"reset mp now {MatchPitch}");
        fakeBlock.PlayPlacement();
        if (CurrentState == MatchControllerState.ShowingTentativeCombination)
        {
            // Index 0 is the placed block from the scan; its sprite is brought to full opacity
            // before combining.
            TentativeGroupOrMatch[0].BlockSprite.DOFade(1f, 0.1f); // workaround
            CompleteCombination();
        }
        else if (CurrentState == MatchControllerState.ShowingTentativeMatch)
        {
            // Same opacity restore for the placed block before the match animation.
            TentativeGroupOrMatch[0].BlockSprite.DOFade(1f, 0.1f); // workaround
            CompleteMatch(TentativeGroupOrMatch);
        }
        else
        {
            // No preview was active, so the block simply lands.
            JustPlace(fakeBlock);
            
        }
    }

    private void JustPlace(PreventerBlock fakeBlock)
    {
        StartCoroutine(DoJustPlace(fakeBlock));
        return;
        
    }

    /// <summary>
    /// Pauses local time, adds the block to the grid, punches and fades in its sprite, waits 0.2 s,
    /// then starts falling. Falling begins before time is restored to 1.
    /// </summary>
    IEnumerator DoJustPlace(PreventerBlock toPlace)
    {
        SetTime(0f);
        Debug.Log($"adding tile {toPlace.name}at loc {toPlace.loc}");
        ppc.AddTile(toPlace);
        toPlace.BlockSprite.transform.DOPunchScale(Vector3.one * 1.5f, 0.15f, 10, 1).SetEase(Ease.OutBack);
        toPlace.BlockSprite.DOFade(1f, 0.1f);
        yield return new WaitForSeconds(0.2f);
        TransitionToPhysicalFalling();
        SetTime(1f);
        yield break;
    }

    /// <summary>
    /// Only kills the preview tweens; blocks are not reset, so CombineGroup moves them from
    /// wherever the leaning tween left them.
    /// </summary>
    private void CompleteCombination()
    {
        foreach (Tweener t in TentativeTweeners)
        {
            t.Kill();
        }

        StartCoroutine(CombineGroup(TentativeGroupOrMatch, TentativeGroupFailures));
    }

    /// <summary>
    /// Picks one of four outcomes from the identities at index 0 and 1 and the recipe output. All
    /// members after index 0 share one identity, so index 1 stands for them all. Blocks needing
    /// another look are gathered in rescanList and scanned at the end, which can chain further
    /// combines or matches.
    /// </summary>
    IEnumerator CombineGroup(List<PreventerBlock> group, List<List<PreventerBlock>> failedCombines, bool AutoTransitionOut = true)
    {
        SetTime(0f);

        yield return new WaitForSeconds(0.2f);

        List<PreventerBlock> rescanList = new List<PreventerBlock>();

        PreventerTileType masterIdentity = group[0].identity;
        PreventerTileType otherIdentity = group[1].identity;

        // Water master with Leaf partners: the partners return unchanged and the master is
        // transformed.
        bool pulledObjectReturnedUnchanged = masterIdentity == PreventerTileType.Water && otherIdentity == PreventerTileType.Leaf;
        // Leaf master with Water partners: the partners are transformed to the output and sent
        // back, and the master stays as it is.
        bool pulledObjectModifiedThenReturned = masterIdentity == PreventerTileType.Leaf && otherIdentity == PreventerTileType.Water;
        // A None output means every block in the group is destroyed.
        bool mutuallyAssuredDestruction = PreventerRecipeController.Get().GetOutputForGroup(group) == PreventerTileType.None;
        // Any other pair: the master becomes the output and the partners are consumed.
        bool standardPulledObjectConsumed = pulledObjectModifiedThenReturned == false && pulledObjectReturnedUnchanged == false && mutuallyAssuredDestruction == false;

        // Captured before any movement so the particles appear where the master sits now.
        Vector3 combinePosition = group[0].transform.position;

        PreventerBlock masterBlock = group[0];
        for (int i = 1; i < group.Count; i++)
        {
            PreventerBlock b = group[i];
            // Every partner slides onto the master; only those about to be consumed or destroyed
            // also fade out, after a 0.35 s delay.
            b.transform.DOMove(masterBlock.transform.position, 0.2f); // I don't know why but I always do this 
            if (standardPulledObjectConsumed || mutuallyAssuredDestruction)
            {
                b.BlockSprite.DOFade(0f, 0.2f).SetDelay(0.35f);
            }
        }

        // Each neighbour of a losing combo moves to the point 60% of the way from that list's
        // master to itself, then back. With master (0,0) and neighbour (1,0) it goes to (0.6,0)
        // and returns; home is its current position, not HomePosition.
        if (failedCombines != null)
        {
            if(failedCombines.Count > 0)
            {
                foreach (List<PreventerBlock> failures in failedCombines)
                {
                    for (int i = 1; i < failures.Count; i++)
                    {
                        PreventerBlock f = failures[i];
                      
                        {
                            Vector3 home = f.transform.position;
                            Vector3 away = Vector3.Lerp(failures[0].transform.position, failures[i].transform.position, 0.6f);
                            Sequence s = DOTween.Sequence();
                            s.Append(f.transform.DOMove(away, 0.2f));
                            s.Append(f.transform.DOMove(home, 0.2f));
                        }
                    }
                    
                }
                
            }
            
        }

        yield return new WaitForSeconds(0.15f);

        // The recipe is looked up as master then partner; it supplies the particles, sound clip
        // and combine text.
        PreventerRecipe rec = PreventerRecipeController.Get().GetRecipePair(masterIdentity, otherIdentity);
        ParticleSystem particlePrefab = rec.CombineParticlesPrefab;
        Jukebox.Get().Play(rec.ClipName, SoundType.SoundEffect, 1f);
        
        // The particle instance is destroyed after 5 s.
        ParticleSystem particles = Instantiate(particlePrefab);
        {
            particles.transform.position = combinePosition;
            Destroy(particles.gameObject, 5f);
        }

        TextMeshPro textPrefab =NewPreventerBossMan.Get().PreventerCombineTextMesh;
        TextMeshPro text = Instantiate(textPrefab);
        
        text.SetTerm (PreventerRecipeController.Get().GetRecipePair(masterIdentity, otherIdentity).CombineText);
        text.transform.position = masterBlock.transform.position;
        // Text starts invisible; the sequence waits 0.1 s, fades in over 0.1 s, holds 0.2 s and
        // fades out over 0.2 s. The object is destroyed at 1 s.
        text.SetA(0f);

        Sequence textFade = DOTween.Sequence();
        textFade.AppendInterval(0.1f);
        textFade.Append(text.DOFade(1f, 0.1f));
        textFade.AppendInterval(0.2f);
        textFade.Append(text.DOFade(0f, 0.2f));
        text.transform.DOPunchScale(Vector3.one * 1.5f, 0.3f, 0, 0.2f);
        Destroy(text.gameObject, 1f);

        if (pulledObjectReturnedUnchanged)
        {
          
            // Two waves of leaf particles point from the master toward each partner, then recipe
            // particles appear at each partner's HomePosition before they move back.
            FlashOnBlock(masterBlock);
            
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particlesLeafBack = Instantiate(NewPreventerBossMan.Get().PreventLeafSpreadParticles);
                {
                    particlesLeafBack.transform.position = group[0].transform.position;
                    particlesLeafBack.transform.rotation = group[0].GetRotationTo(group[i]);
                }
            }

            yield return new WaitForSeconds(0.1f);

            // leaf go back some
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particlesLeafBack = Instantiate(NewPreventerBossMan.Get().PreventLeafSpreadParticles);
                {
                    particlesLeafBack.transform.position = group[0].transform.position;
                    particlesLeafBack.transform.rotation = group[0].GetRotationTo(group[i]);
                }
            }

            yield return new WaitForSeconds(0.1f);
            
            // only particles and move on the moved object
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particles2 = Instantiate(particlePrefab);
                {
                    particles2.transform.position = group[i].HomePosition;
                }
            }

            yield return new WaitForSeconds(0.1f);
            
            for (int i = 1; i < group.Count; i++)
            {
                PreventerBlock b = group[i];
                Debug.Log("hey you combinee, return to " + b.loc);
                // Partners return to the position computed from their grid loc rather than their
                // current one.
                Vector3 goHome = ppc.GetPositionForGridLoc(b.loc);
                b.transform.DOMove(goHome, 0.2f);
            }

            yield return new WaitForSeconds(0.1f);
            
            // add master. massive scale up master
            PreventerTileType newMasterID = PreventerRecipeController.Get().GetOutputForGroup(group); ;
            // The master is registered on the grid before TransformTo changes its identity, then
            // rescanned under its new type.
            ppc.AddTile(masterBlock);
            masterBlock.TransformTo(newMasterID);
            masterBlock.BlockSprite.transform.DOScale(Vector3.one * 3f, 0.2f).SetEase(Ease.OutBack);
            rescanList.Add(masterBlock);
            
            Debug.Log("bigger wait");
            yield return new WaitForSeconds(0.55f);
            
        }
        else if (pulledObjectModifiedThenReturned)
        {
          
            // Same particle waves as the Water-on-Leaf case; here the partners change instead of
            // the master.
            FlashOnBlock(masterBlock);
            
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particlesLeafBack = Instantiate(NewPreventerBossMan.Get().PreventLeafSpreadParticles);
                {
                    particlesLeafBack.transform.position = group[0].transform.position;
                    particlesLeafBack.transform.rotation = group[0].GetRotationTo(group[i]);
                }
            }

            yield return new WaitForSeconds(0.1f);

            // leaf go back some
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particlesLeafBack = Instantiate(NewPreventerBossMan.Get().PreventLeafSpreadParticles);
                {
                    particlesLeafBack.transform.position = group[0].transform.position;
                    particlesLeafBack.transform.rotation = group[0].GetRotationTo(group[i]);
                }
            }

            yield return new WaitForSeconds(0.1f);
            
            // only particles and move on the moved object
            for (int i = 1; i < group.Count; i++)
            {
                ParticleSystem particles2 = Instantiate(particlePrefab);
                {
                    particles2.transform.position = group[i].HomePosition;
                }
            }

            yield return new WaitForSeconds(0.1f);
                    
            // transform leaf, stde leaf back
            PreventerTileType pulledModifiedIdentity = PreventerRecipeController.Get().GetOutputForGroup(group); 
            // The master is added to the grid with its identity unchanged.
            ppc.AddTile(masterBlock);
            for (int i = 1; i < group.Count; i++)
            {
                // do the leaf stuff
                group[i].TransformTo(pulledModifiedIdentity);
                PreventerBlock returnedNewLeaf = group[i];
                Vector3 positionToReturnTo = ppc.GetPositionForGridLoc(returnedNewLeaf.loc);
                returnedNewLeaf.transform.DOMove(positionToReturnTo, 0.2f);

                masterBlock.BlockSprite.transform.DOScale(Vector3.one * 3f, 0.2f).SetEase(Ease.OutBack);
                rescanList.Add(group[i]);

                yield return new WaitForSeconds(0.25f);
            }
        }
        else if (mutuallyAssuredDestruction)
        {
            // Destruction: the master fades and grows to 2x, then it and every partner are removed
            // with RemoveTile(..., true). Nothing is rescanned.
            FlashOnBlock(masterBlock);

            yield return new WaitForSeconds(0.2f);

            masterBlock.BlockSprite.DOFade(0f, 0.2f);
            masterBlock.BlockSprite.transform.DOScale(Vector3.one * 2f, 0.2f);
            yield return new WaitForSeconds(0.15f);
            ppc.RemoveTile(masterBlock, true);
            
            for (int i = 1; i < group.Count; i++)
            {
                PreventerBlock b = group[i];
                ppc.RemoveTile(b, true);
            }

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // Standard combine: the master takes the output identity at full opacity and is
            // rescanned, then the faded partners are removed from the grid.
            FlashOnBlock(masterBlock);

            yield return new WaitForSeconds(0.2f);

            // all other combines effectively one of the above two
            PreventerTileType newIdentity = PreventerRecipeController.Get().GetOutputForGroup(group);
            ppc.AddTile(masterBlock);
            masterBlock.TransformTo(newIdentity);
            masterBlock.BlockSprite.transform.DOScale(Vector3.one * 3f, 0.2f).SetEase(Ease.OutBack);
            masterBlock.BlockSprite.DOFade(1f, 0.1f);
            rescanList.Add(masterBlock);

            yield return new WaitForSeconds(0.15f);
            for (int i = 1; i < group.Count; i++)
            {
                PreventerBlock b = group[i];
                ppc.RemoveTile(b, true);
            }
            
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        // sometimes there's nothing to rescan
        if (rescanList.Count != 0)
        {
            // Each rescan is awaited in turn. A nested CombineGroup or DoMatch restores time and
            // starts falling itself before this routine resumes.
            foreach (var block in rescanList)
            {
                yield return StartCoroutine(RealtimeScanRoutine(block, 99));
            }
        }

        // Time is restored before falling; with AutoTransitionOut false the caller must move the
        // state on.
        SetTime(1f);
        if (AutoTransitionOut)
            TransitionToPhysicalFalling();
    }

    /// <summary>
    /// Spawns one flash at the block: 0.15 s delay, 0.05 s to an apex of alpha 0.5, a 0.2 s hold,
    /// and a 0.6 s fade.
    /// </summary>
    private static void FlashOnBlock(PreventerBlock masterBlock)
    {
        PreventerBasicFlash flash = Instantiate(NewPreventerBossMan.Get().PreventerBasicFlashPrefab);
                flash.transform.position = masterBlock.transform.position;
                flash.Go(new FlashParams().WithTimeToApex(0.05f).WithApexAlpha(0.5f).WithTimeToFadeout(0.6f).WithStartDelay(0.15f).WithFlashHold(0.2f));
    }

    /// <summary>
    /// Kills the preview scale tweens so they do not fight the match animation, then runs the
    /// match.
    /// </summary>
    private void CompleteMatch(List<PreventerBlock> MatchGroup)
    {
        Debug.Log("completing match");

        foreach (Tweener t in TentativeTweeners)
        {
            t.Kill();
        }

        StartCoroutine(DoMatch(MatchGroup));
        
    }

    /// <summary>
    /// Marks every member as acquiring so scans skip them, flashes each, and plays the match sound
    /// at the current pitch before raising it. After 0.2 s each sprite grows 6x, rises 0.3 units,
    /// fades, is tinted toward white, and is removed from the grid. Blocks go back to the pool only
    /// after a further 0.8 s, once the visuals have played.
    /// </summary>
    IEnumerator DoMatch(List<PreventerBlock> group, bool AutoTransitionOut = true)
    {
        SetTime(0f);

        Debug.Log("starting domatch, fall paused");
        foreach (PreventerBlock block in group)
        {
            block.IsAcquiring = true;
            PreventerBasicFlash flash = Instantiate(NewPreventerBossMan.Get().PreventerBasicFlashPrefab);
            flash.transform.position = block.transform.position;
            flash.Go(new FlashParams().WithTimeToApex(0.025f).WithApexAlpha(0.3f).WithTimeToFadeout(0.05f));
        }

        Debug.Log("playing mp " + MatchPitch);
        Jukebox.Get().PlayWithPitch("PreventerMatch", MatchPitch, 1f);
        MatchPitch += 0.06f; // feels pretty good w/ fast matches
        Debug.Log("MatchPitch updated to " + MatchPitch);
        yield return new WaitForSeconds(0.2f);
        foreach (PreventerBlock block in group)
        {
            block.BlockSprite.transform.DOScale(Vector3.one * 6, 0.3f).SetEase(Ease.InQuad);
            block.BlockSprite.transform.DOMoveY(0.3f, 0.4f).SetRelative().SetEase(Ease.OutQuad);
            block.BlockSprite.DOFade(0f, 0.2f).SetDelay(0.2f);
            Flasher.Get().RequestFlash(block.GetFullscreenFlashColor(), 0.1f, JuicePriority.Important, 0.05f);
            
            _2dxFX_ColorRGB whiteout = block.BlockSprite.gameObject.AddComponent<_2dxFX_ColorRGB>();
            // Tweens the added colour component's channels to 1 over 0.3 s, whitening the sprite
            // as it fades.
            DOTween.To(() => whiteout._ColorR, s => whiteout._ColorR = s, 1f, 0.3f); 
            DOTween.To(() => whiteout._ColorG, s => whiteout._ColorG = s, 1f, 0.3f); 
            DOTween.To(() => whiteout._ColorB, s => whiteout._ColorB = s, 1f, 0.3f); 

            // Removed from the grid immediately so later scans and falling no longer see the
            // block, although it stays visible until pooled.
            ppc.RemoveTile(block, false);
        }

        yield return new WaitForSeconds(0.1f);
        Shaker.Get().RequestCameraShake(Vector3.one * 0.2f, 0.1f, JuicePriority.Important, 90, 70);
        Fricter.Get().RequestFriction(MatchFriction, 0.3f, JuicePriority.Important);
        yield return new WaitForSeconds(0.7f);
        foreach (PreventerBlock block in group)
        {
            PreventerBlockPool.Get().ReturnBlock(block);
        }
        SetTime(1f);
        if (AutoTransitionOut)
            TransitionToPhysicalFalling();
    }

    /// <summary>
    /// Removes the rescued block from the grid at once, then plays a growing, rising fade, a brief
    /// screen flash destroyed on completion, and floating "Rescued!" text. After 0.5 s the block is
    /// pooled and time restored. A true CheckVictory skips the falling transition.
    /// </summary>
    IEnumerator DoRescue(PreventerBlock rescued, bool AutoTransitionOut = true)
    {
        ppc.RemoveTile(rescued, false);
        SetTime(0f);

        Jukebox.Get().PlayWithPitch("GameAward3Fast", MatchPitch, 1f);
        rescued.BlockSprite.transform.DOScale(Vector3.one * 8, 0.3f).SetEase(Ease.InQuad);
        rescued.BlockSprite.transform.DOMoveY(0.3f, 0.4f).SetRelative().SetEase(Ease.OutQuad);
        rescued.BlockSprite.DOFade(0f, 0.3f).SetDelay(0.2f).SetEase(Ease.OutQuad);

        // The flash is a copy of the grid controller's template, enabled, pulsed to 40% white and
        // cleared, then destroyed.
        SpriteRenderer myFlash = Instantiate(ppc.RescueFlashBase);
        myFlash.enabled = true;
        Sequence flashSeq = DOTween.Sequence();
        flashSeq.Append(myFlash.DOColor(new Color(1f, 1f, 1f, 0.4f), 0.05f));
        flashSeq.AppendInterval(0.05f);
        flashSeq.Append(myFlash.DOColor(Color.clear, 0.15f));
        flashSeq.OnComplete(() => { Destroy(myFlash.gameObject); });

        TextMeshPro textPrefab = NewPreventerBossMan.Get().PreventerCombineTextMesh;
        TextMeshPro text = Instantiate(textPrefab);
        
        Destroy(text.gameObject, 5f);
        text.SetTerm("Rescued!");
        text.transform.position = rescued.transform.position;
        text.SetA(0f);

        // The text must carry a Bouncedown component; it is tuned here to rise 0.4 units in 0.6 s.
        Bouncedown bd = text.GetComponent<Bouncedown>();
        bd.distanceUp = 0.4f;
        bd.timeToApex = 0.6f;
        
        
        text.transform.DOPunchScale(Vector3.one * 1.5f, 0.3f, 0, 0.2f);
        Sequence textFade = DOTween.Sequence();
        textFade.AppendInterval(0.1f);
        textFade.Append(text.DOFade(1f, 0.1f));
        textFade.AppendInterval(0.35f);
        textFade.Append(text.DOFade(0f, 0.35f));
        
        yield return new WaitForSeconds(0.15f);
        Shaker.Get().RequestCameraShake(Vector3.one * 0.2f, 0.1f, JuicePriority.Important, 90, 70);

        yield return new WaitForSeconds(0.35f);

        PreventerBlockPool.Get().ReturnBlock(rescued);
        SetTime(1f);
        if (ppc.CheckVictory())
        {
            // victory starts in CheckVictory() - don't relinquish control yet
        }
        else if (AutoTransitionOut)
            TransitionToPhysicalFalling();
    }

    /// <summary>
    /// Sets the state before FallBlocks in case falling triggers further scans that read it.
    /// </summary>
    void TransitionToPhysicalFalling()
    {
        CurrentState = MatchControllerState.PhysicalFalling;
        ppc.FallBlocks();
    }

    /// <summary>
    /// Fire-and-forget entry point; the caller does not wait for the scan or its animations.
    /// </summary>
    public void DoRealtimeScan(PreventerBlock forBlock, int semaphoreNo = 99)
    {
        StartCoroutine(RealtimeScanRoutine(forBlock, semaphoreNo));
    }

    /// <summary>
    /// Checks in priority order: rescue, then combo, then a match of three or more; only if none
    /// fires does control go back through CheckForControlReturn.
    /// </summary>
    IEnumerator RealtimeScanRoutine(PreventerBlock BlockBeingPlaced, int semaphoreNo)
    {
        
        if (PreventerBlock.IsCivilian(BlockBeingPlaced.identity) || BlockBeingPlaced.identity == PreventerTileType.Annie)
        {
            // A rescue needs the block on row 0 and not acquiring; otherwise civilians and Annie
            // fall through to the combo scan.
            bool rescueCondition = BlockBeingPlaced.IsAcquiring == false && BlockBeingPlaced.loc.y == 0;
            if (rescueCondition)
            {
                // The rescue is started but not awaited; this routine ends immediately and
                // DoRescue handles the transition itself.
                StartCoroutine(DoRescue(BlockBeingPlaced));
                yield break;
            }
        }

        List<List<PreventerBlock>> scanResult = AttemptComboGroupCreate(BlockBeingPlaced);
        List<PreventerBlock> combo = null;
        List<List<PreventerBlock>> failedCombos = null;
        if (scanResult != null)
        {
            // Same split as TentativeScan: the first list combines and the rest only bounce.
            combo = scanResult[0];
            failedCombos = scanResult.Skip(1).ToList();
        }

        if (combo != null)
        {
            // found a valid combine
            yield return StartCoroutine(CombineGroup(combo,failedCombos));
            yield break;
        }

        List<PreventerBlock> matchGroup = AttemptMatchGroupCreate(BlockBeingPlaced);
        if (matchGroup != null)
        {
            if (matchGroup.Count > 2)
            {
                yield return StartCoroutine(DoMatch(matchGroup));
                yield break;
            }
        }

        if (semaphoreNo == 0)
        {
        }

        // Reached only when nothing resolved, so no coroutine will start falling on its own.
        ppc.CheckForControlReturn();
        yield break;
    }

    /// <summary>
    /// Only writes LocalTimeScale.
    /// </summary>
    private void SetTime(float f)
    {
        LocalTimeScale = f;
    }

    /// <summary>
    /// Public way to drop any preview and return to Dormant.
    /// </summary>
    public void GoDormant()
    {
        TransitionToDormant();
    }
}
