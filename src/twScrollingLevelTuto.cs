/*
 * Runs the tutorial level on top of the scrolling level. Generation stacks copies of the current
 * tutorial step, each followed by a random intermediate pattern, edge to edge with no gaps or
 * random picks. The same step repeats until ValidatePatternTuto accepts a copy stamped with the
 * current index. It then advances the index, schedules ChangeTutoInstruction 2.5 seconds later and
 * runs ChangePatternTuto, which rewinds the generation height to just above the validated copy's
 * intermediate, destroys every copy above it and regenerates with the new step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class twScrollingLevelTuto : twScrollingLevel {

    [Header("ScrollingLevelTuto")]
    public List<Pattern> PatternsIntermediatePrefab = new List<Pattern>();
    public List<PatternTuto> PatternTutoPrefab = new List<PatternTuto>();

    /// <summary>
    /// Every copy generated uses PatternTutoPrefab at this index until validation advances it.
    /// </summary>
    int currentPatternTutoIndex = 0;
    /// <summary>
    /// Copies destroyed by ChangePatternTuto stay in this list and compare equal to null in Unity,
    /// which the null check there skips.
    /// </summary>
    List<PatternTuto> currentPatternTutos = new List<PatternTuto>();

    public override void FixedUpdate() {
        base.FixedUpdate();
    }

    /// <summary>
    /// The base class's gaps, milestones and end pattern are not used here.
    /// </summary>
    public override void GeneratePattern() {
        while (MaxGeneratedHeight >= currentGeneratedHeight) {
            Pattern pat = null;
            pat = Instantiate(PatternTutoPrefab[currentPatternTutoIndex]);

            if (pat != null) {
                pat.transform.position = new Vector3(transform.position.x, currentGeneratedHeight + pat.Height / 2, 0);
                pat.transform.SetParent(this.transform, true);
                currentGeneratedHeight += pat.Height;
                Patterns.Add(pat);
                (pat as PatternTuto).FollowingPattern = GenerateIntermediatePattern();
                currentPatternTutos.Add(pat as PatternTuto);
                (pat as PatternTuto).IndexValidated = currentPatternTutoIndex;
                currentPatternPassed++;
            }
        }
        // Keeps Patterns[0] the lowest pattern for the base CheckPattern.
        twGameManager.GetGameManager().ScrollingLevel.SortPatternY();
    }

    /// <summary>
    /// Coroutine form of the same stacking, bounded like the base coroutine and guarded by
    /// isGenerating.
    /// </summary>
    public override IEnumerator GeneratePatternOverTime() {
        isGenerating = true;
        yield return null;
        while (Mathf.Abs(scrollingCamera.transform.position.y) + MaxGeneratedHeight >= currentGeneratedHeight) {
            Pattern pat = null;
            pat = Instantiate(PatternTutoPrefab[currentPatternTutoIndex]);
            yield return null;

            if (pat != null) {
                pat.transform.position = new Vector3(transform.position.x, currentGeneratedHeight + pat.Height / 2, 0);
                yield return null;
                pat.transform.SetParent(this.transform, true);
                currentGeneratedHeight += pat.Height;
                Patterns.Add(pat);
                yield return null;
                (pat as PatternTuto).FollowingPattern = GenerateIntermediatePattern();
                currentPatternTutos.Add(pat as PatternTuto);
                (pat as PatternTuto).IndexValidated = currentPatternTutoIndex;
                currentPatternPassed++;
            }
        }
        isGenerating = false;
        yield return null;
        twGameManager.GetGameManager().ScrollingLevel.SortPatternY();
    }

    public IEnumerator ChangePatternTuto(PatternTuto ptValidated) {

        // Example: a validated copy centred at 100 with height 20 and an intermediate of height 10
        // gives 120, the top of that intermediate, where the new step starts.
        currentGeneratedHeight = ptValidated.transform.position.y + ptValidated.Height / 2 + ptValidated.FollowingPattern.Height;
        yield return null;

        for (int i = 0; i < (currentPatternTutos.Count); i++) {
            // Only copies above the validated one are removed, with their intermediates; the
            // validated copy and everything below it stay.
            if (currentPatternTutos[i] != null && currentPatternTutos[i] != ptValidated && currentPatternTutos[i].transform.position.y > ptValidated.transform.position.y) {
                yield return null;
                if (currentPatternTutos[i].FollowingPattern != null) {
                    Patterns.Remove(currentPatternTutos[i].FollowingPattern);
                    Destroy(currentPatternTutos[i].FollowingPattern.gameObject);
                }
                Patterns.Remove(currentPatternTutos[i]);
                Destroy(currentPatternTutos[i].gameObject);
                yield return null;
            }
        }

        StartCoroutine(GeneratePatternOverTime());
    }

    public void ValidatePatternTuto(PatternTuto ptValidated) {
        // Validation is ignored unless the copy reports isValidated and was generated for the
        // current step.
        if (ptValidated != null && ptValidated.isValidated && ptValidated.IndexValidated == currentPatternTutoIndex) {
            currentPatternTutoIndex++;
            if (Singleton<twUIManager>.Instance.InGameTutoInstruction.isActiveAndEnabled) {
                Singleton<twUIManager>.Instance.InGameTutoInstruction.PlayValidateTuto();
            }
            // Invoke looks the method up by name, so it must keep the name ChangeTutoInstruction.
            Invoke("ChangeTutoInstruction", 2.5f);
            StartCoroutine(ChangePatternTuto(ptValidated));
        }
    }

    /// <summary>
    /// Places a random intermediate directly above currentGeneratedHeight and advances it by that
    /// height; PatternsIntermediatePrefab must not be empty.
    /// </summary>
    Pattern GenerateIntermediatePattern() {
        Pattern intermediate = Instantiate(PatternsIntermediatePrefab[Random.Range(0, PatternsIntermediatePrefab.Count)]);
        intermediate.transform.position = new Vector3(transform.position.x, currentGeneratedHeight + intermediate.Height / 2, 0);
        intermediate.transform.SetParent(this.transform, true);
        currentGeneratedHeight += intermediate.Height;
        Patterns.Add(intermediate);
        return intermediate;
    }

    void ChangeTutoInstruction() {
        TutoInstruction theTuto = Singleton<twUIManager>.Instance.InGameTutoInstruction;
        // Ends once the index reaches the last step index: with four steps, validating index 2
        // raises it to 3, which equals Count - 1.
        if (currentPatternTutoIndex >= PatternTutoPrefab.Count - 1) {
            theTuto.gameObject.SetActive(false);
            _gEvent.ChangeTouchModeEnabled(false); // the player must not be able to dash
            twGameManager.GetGameManager().CurrentGameStatus = twGameManager.GameStatus.EndScore;
            Singleton<twUIManager>.Instance.ShowPopupDlg(null, twUICanvasTag.Dlg_TutorialLevelCompleted);
        } else {
            theTuto.gameObject.SetActive(true);
            theTuto.ChangeText(PatternTutoPrefab[currentPatternTutoIndex].twTutoInfo, currentPatternTutoIndex + 1 >= PatternTutoPrefab.Count);
            theTuto.ChangePicture(PatternTutoPrefab[currentPatternTutoIndex].IconInstruction);
        }
    }
}
