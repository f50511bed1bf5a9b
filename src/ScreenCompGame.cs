/*
 * Runs one timed competitive quiz in which each round shows a weapon sprite and four answer
 * buttons: one holds the weapon's skin name and three hold names drawn from its alternatives.
 * BeforeAnimationShow reads the round count, seconds per question and target score from
 * manager.extras and resets every counter. AnimationShow slides the first question in and only
 * then starts the clock (bUpdate) and input (bCanClick). Each answer moves to the next round, and
 * running out of total time, pressing back or finishing the last round ends the game.
 * CompleteAndChangeScreen stops the clock, animates out, writes the counts and score back into
 * manager.extras and opens the result screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;

public class ScreenCompGame : BaseScreen 
{
    [SerializeField] WeaponList weaponList;
    [SerializeField] tk2dBaseSprite imgImage;
    [SerializeField] TextMeshProUGUI textTime;
    [SerializeField] TextMeshProUGUI textScore;
    [SerializeField] TextMeshProUGUI textRound;
    [SerializeField] TextMeshProUGUI[] textAnswers;
    [SerializeField] RectTransform rectTimer;
    [SerializeField] float maxTimerWidth;
    [SerializeField] RectTransform[] buttons;

    int rounds;
    List<Weapon> weapons;

    /// <summary>
    /// Index into weapons of the question on screen; the round label shows it plus one.
    /// </summary>
    int currentIndex;

    int score;
    /// <summary>
    /// Button (0 to 3) that holds the correct name for the current question.
    /// </summary>
    int correctAnswerIndex;
    float actTime;
    /// <summary>
    /// actTime measures the whole game against totalTime, while actTimePerQuestion only grows while
    /// bCanClick is set, so slide animations don't lower a question's score.
    /// </summary>
    float actTimePerQuestion;
    float timePerQuestion;
    float totalTime;
    /// <summary>
    /// bCanClick gates OnAnswerClicked and the per-question timer; bUpdate gates the clock and is
    /// cleared by CompleteAndChangeScreen.
    /// </summary>
    bool bCanClick;
    bool bUpdate;

    int numCorrect;
    int numFalse;

    int targetScore;
    int minQuestionScore;

    protected override void BeforeAnimationShow()
    {
        GAnalytics.Instance.TrackScreen("Competitive Gameplay");

        bCanClick = false;

        topBar.Show(true, 794, false);

        rounds = manager.extras.GetInt(Keys.KEY_COMP_ROUNDS);
        // The time budget is shared by all rounds, not given per question: for example, 10 s per
        // question over 5 rounds gives 50 s in total.
        timePerQuestion = manager.extras.GetInt(Keys.KEY_COMP_TIME);
        totalTime = timePerQuestion * rounds;

        currentIndex = 0;

        score = 0;
        actTimePerQuestion = 0;
        actTime = 0;

        numCorrect = 0;
        numFalse = 0;

        targetScore = manager.extras.GetInt(Keys.KEY_COMP_SCORE);
        textScore.text = score.ToString() + "/" + targetScore;
        // This is integer division, so 250 over 6 rounds gives 41, and rounds must be nonzero or
        // this throws.
        minQuestionScore = targetScore / rounds;

        // The list is indexed by currentIndex up to rounds - 1, so it needs at least rounds
        // entries.
        weapons = weaponList.GetWeapons(manager.extras.GetInt(Keys.KEY_COMP_MINDIFF), manager.extras.GetInt(Keys.KEY_COMP_MAXDIFF), rounds);

        // With totalTime 50, maxTimerWidth 600 and actTime 0 the bar is 680 wide; at actTime 25 it
        // is 380; the fixed 80 keeps a stub visible at zero.
        rectTimer.sizeDelta = new Vector2((totalTime - actTime) * maxTimerWidth / totalTime + 80f, rectTimer.sizeDelta.y);
        textTime.text = (totalTime - actTime).ToString("F1") + "s";

        // Clears green or red tints left from a previous game.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Image>().color = Color.white;
        }
    }

    protected override IEnumerator AnimationShow()
    {
        yield return SetQuestionAnimIn();
        bUpdate = true;
        bCanClick = true;
    }

    protected override IEnumerator AnimationHide()
    {
        // There is no hide animation of its own, because GameOver has already slid the question
        // out.
        yield return null;
    }

    protected override void AfterAnimationHide()
    {

    }

    protected override void UpdateScreen()
    {
        if (bUpdate)
        {
            if (bCanClick)
            {
                actTimePerQuestion += Time.deltaTime;
            }

            // The total clock keeps running during transitions, even though the per-question timer
            // pauses.
            actTime += Time.deltaTime;

            rectTimer.sizeDelta = new Vector2((totalTime - actTime) * maxTimerWidth / totalTime + 80f, rectTimer.sizeDelta.y);
            textTime.text = (totalTime - actTime).ToString("F1") + "s";

            // This fires once: CompleteAndChangeScreen clears bUpdate, so later frames skip this
            // block.
            if (actTime > totalTime)
            {
                GAnalytics.Instance.TrackCompetitive("Complete (No Time)", targetScore.ToString(), score);
                CompleteAndChangeScreen();
            }
        }
    }

    public override void OnBackPressed()
    {
        // Back counts only while the clock runs, so a round that is already ending isn't ended twice.
        if (bUpdate)
        {
            GAnalytics.Instance.TrackCompetitive("Break", targetScore.ToString(), score);

            CompleteAndChangeScreen();
        }
    }

    IEnumerator SetQuestionAnimOut()
    {
        // The image tween isn't waited on; the coroutine only waits for the buttons.
        imgImage.transform.DOLocalMoveX(-1050, 0.3f).SetEase(Ease.InBack);

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().interactable = false;

            if (i == buttons.Length - 1)
            {
                // All tweens share the 0.3 s duration and the delay grows with the index, so the
                // last button finishes last; with four buttons it starts at 0.15 s and ends at
                // 0.45 s.
                yield return buttons[i].DOAnchorPos(new Vector2(-1180, buttons[i].anchoredPosition.y), 0.3f).SetDelay(0.05f * i).SetEase(Ease.InBack).WaitForCompletion();
            }
            else
            {
                buttons[i].DOAnchorPos(new Vector2(-1180, buttons[i].anchoredPosition.y), 0.3f).SetDelay(0.05f * i).SetEase(Ease.InBack);
            }
        }
    }

    IEnumerator SetQuestionAnimIn()
    {
        // The content is swapped first, while everything is still off screen.
        SetQuestion();

        imgImage.transform.localPosition = new Vector2(1050, imgImage.transform.localPosition.y);
        // The returned wait is not yielded, so the image and the buttons move in together.
        imgImage.transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Image>().color = Color.white;
            buttons[i].GetComponent<Button>().interactable = true;

            // Buttons enter from the right at 1180 and leave to the left at -1180.
            buttons[i].anchoredPosition = new Vector2(1180, buttons[i].anchoredPosition.y);

            if (i == buttons.Length - 1)
            {
                yield return buttons[i].DOAnchorPos(new Vector2(0, buttons[i].anchoredPosition.y), 0.3f).SetDelay(0.1f * i).SetEase(Ease.OutBack).WaitForCompletion();
            }
            else
            {
                buttons[i].DOAnchorPos(new Vector2(0, buttons[i].anchoredPosition.y), 0.3f).SetDelay(0.1f * i).SetEase(Ease.OutBack);
            }
        }
    }

    IEnumerator ChangeQuestion()
    {
        // Blocks answers during the swap, which also pauses actTimePerQuestion.
        bCanClick = false;

        yield return SetQuestionAnimOut();
        yield return SetQuestionAnimIn();

        bCanClick = true;
    }

    void SetQuestion()
    {
        textRound.text = (currentIndex + 1) + "/" + rounds;

        imgImage.SetSprite(manager.weaponData.LoadCollection(weapons[currentIndex].type), weapons[currentIndex].spriteName);

        // The int upper bound is exclusive, giving 0 to 3, one per button.
        correctAnswerIndex = UnityEngine.Random.Range(0, 4);

        int[] randomIndexes = new int[3];
        // The int upper bound is exclusive, so the bound Count lets every alternative be chosen. The
        // weapon needs at least three alternatives, or the do/while loops below can never find
        // three distinct values.
        randomIndexes[0] = UnityEngine.Random.Range(0, weapons[currentIndex].alternatives.Count);

        do
        {
            randomIndexes[1] = UnityEngine.Random.Range(0, weapons[currentIndex].alternatives.Count);
        } while (randomIndexes[1] == randomIndexes[0]);

        do
        {
            randomIndexes[2] = UnityEngine.Random.Range(0, weapons[currentIndex].alternatives.Count);
        } while (randomIndexes[2] == randomIndexes[0] || randomIndexes[2] == randomIndexes[1]);

        // targetIndex walks randomIndexes over the three wrong slots: with correctAnswerIndex 2,
        // slots 0, 1 and 3 get entries 0, 1 and 2.
        int targetIndex = 0;

        for (int i = 0; i < textAnswers.Length; i++)
        {
            if (correctAnswerIndex == i)
            {
                textAnswers[i].text = weapons[currentIndex].nameSkin;
            }
            else
            {
                textAnswers[i].text = weapons[currentIndex].alternatives[randomIndexes[targetIndex++]];
            }
        }
    }

    public void OnAnswerClicked(int index)
    {
        if (bCanClick)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);

            if (index == correctAnswerIndex)
            {
                buttons[index].GetComponent<Image>().color = Color.green;

                // With 10 s per question, answering after 3 s gives 100 × 7 / 10 = 70; answering
                // after 12 s gives -20, which the floor below raises.
                int calcScore = (int)Mathf.Round(100f * (timePerQuestion - actTimePerQuestion) / timePerQuestion);

                // Every correct answer is worth at least targetScore / rounds, however slow.
                if (calcScore < minQuestionScore)
                {
                    calcScore = minQuestionScore;
                }

                score += calcScore;
                textScore.text = score.ToString() + "/" + targetScore;
                textScore.rectTransform.DOPunchScale(Vector3.one * 0.5f, 0.2f, 0, 1f);
                numCorrect++;
            }
            else
            {
                // A wrong answer scores nothing but still advances to the next round.
                buttons[index].GetComponent<Image>().color = Color.red;
                numFalse++;
            }

            // The per-question timer is reset on every answer, so time spent on a wrong answer
            // doesn't carry into the next question's score.
            actTimePerQuestion = 0;
            NextQuestion();
        }
    }
    
    void NextQuestion()
    {
        // Each question is answered once, right or wrong.
        currentIndex++;

        if (currentIndex < rounds)
        {
            StartCoroutine(ChangeQuestion());
        }
        else
        {
            GAnalytics.Instance.TrackCompetitive("Complete", targetScore.ToString(), score);
            CompleteAndChangeScreen();
        }
    }

    void CompleteAndChangeScreen()
    {
        // Clearing bUpdate stops the clock and makes the back button and the timeout ignore any
        // later calls.
        bUpdate = false;
        StartCoroutine(GameOver());
    }

    IEnumerator GameOver()
    {
        yield return SetQuestionAnimOut();
        yield return new WaitForSeconds(0.3f);

        // ScreenCompResult reads these three values to decide the outcome.
        manager.extras.AddInt(Keys.KEY_COMP_CORRECT, numCorrect);
        manager.extras.AddInt(Keys.KEY_COMP_FALSE, numFalse);
        manager.extras.AddInt(Keys.KEY_COMP_ACTSCORE, score);

        manager.changeScreen(ScreenManager.ScreenType.CompResult);
    }
}
