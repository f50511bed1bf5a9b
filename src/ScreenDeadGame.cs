/*
 * Runs a 60-second quiz on images of players and teams, where a correct answer adds one point and
 * a wrong one costs five seconds. Questions come from manager.weaponData.GetDeadmatchQuestions,
 * and two cursors read the same list: dataIndex fills DeadmatchQuestion slots as they reach the
 * next position, and dataAnswers picks the item whose name the four buttons must offer. Wrong
 * answers are drawn from the names of items of the same type. When time runs out, GameOver
 * compares the score with a best score kept in PlayerPrefs and shows a dialog whose answer
 * restarts the game or returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class ScreenDeadGame : BaseScreen 
{
	[SerializeField] TextMeshProUGUI textTime;
	[SerializeField] TextMeshProUGUI textScore;
	[SerializeField] TextMeshProUGUI textMinus;
    [SerializeField] TextMeshProUGUI[] textAnswers;
    [SerializeField] RectTransform rectTimer;
	[SerializeField] float maxTimerWidth;
    [SerializeField] RectTransform[] buttons;
    [SerializeField] DeadmatchQuestion[] questions;

    int score;
    float timeLimit;
    float actTime;
    bool bUpdate;
    bool bCanClick;

    int correctAnsIdx;

    List<ImageQuestion> data;
    /// <summary>
    /// Name pools by type; each pool holds every name of that type, including the current answer.
    /// </summary>
    List<string> alternativesPlayers;
    List<string> alternativesTeams;
    /// <summary>
    /// dataIndex is the next item to load into a slot, and dataAnswers is the next item whose
    /// answers are shown.
    /// </summary>
    int dataIndex;
    int dataAnswers;
    
    protected override void BeforeAnimationShow()
    {
        GAnalytics.Instance.TrackScreen("Deadmatch");

        topBar.Show(true, 794, false);

        // Fixed limit of 60 seconds, reduced by penalties rather than by a per-question budget.
        timeLimit = 60;
        actTime = 0;
        bUpdate = false;
		bCanClick = false;

        dataIndex = 0;
        dataAnswers = 0;

		SetTimer();

		textMinus.gameObject.SetActive(false);

        SetScore(0);

        data = manager.weaponData.GetDeadmatchQuestions();

        alternativesPlayers = new List<string> ();
        alternativesTeams = new List<string> ();

       	foreach (ImageQuestion question in data)
       	{
            if (question.type == QuestionType.Player)
            {
                alternativesPlayers.Add (question.nameQ);
            }
            else if (question.type == QuestionType.Team)
            {
                alternativesTeams.Add (question.nameQ);
            }
       	}

        // Slots other than 1 and 2 get a Position cast from their own index and receive a question
        // at once; slots 1 and 2 start invisible and empty, with slot 1 passing true as the last
        // Init argument.
        for (int i = 0; i < questions.Length; i++)
        {
            if (i != 1 && i != 2)
            {
                questions[i].Init((DeadmatchQuestion.Position)i, tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("teamsCollection"), tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("playersCollection"), false);
                questions[i].InitQuestion(data[dataIndex++]);
            }
            else
            {
                questions[i].Init(DeadmatchQuestion.Position.invisible, tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("teamsCollection"), tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("playersCollection"), (i == 1));
            }
        }

        // data[0] was loaded into slot 0 first, so the first answer set matches that item.
        InitAnswers(data[dataAnswers++]);
    }

    protected override IEnumerator AnimationShow()
    {
        yield return SetQuestionAnimIn();

        bUpdate = true;
        bCanClick = true;
    }

    protected override IEnumerator AnimationHide()
    {
        yield return null;
    }

    protected override void AfterAnimationHide()
    {
    }

    public override void OnBackPressed()
    {
        // Back leaves at any time: it frees unused assets, shows an ad and is tracked as "Back
        // Button".
        Resources.UnloadUnusedAssets();

        AdController.Instance.ShowInterstital();
        GAnalytics.Instance.TrackDeadmatch("End", "Back Button", score);

        manager.changeScreen(ScreenManager.ScreenType.MainMenu);
    }

    protected override void UpdateScreen()
    {
        if (bUpdate)
        {
            actTime += Time.deltaTime;
            SetTimer();

            if (actTime > timeLimit)
            {
                // Clamping makes the display read 0.0 instead of a negative value, and clearing
                // both flags makes this block run once.
                actTime = timeLimit;
                SetTimer();
                bCanClick = false;
                bUpdate = false;
                StartCoroutine(GameOver());
            }
        }
    }

    public void OnAnswerClicked(int index)
    {
        if (bCanClick)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);

            if (index == correctAnsIdx)
            {
                buttons[index].GetComponent<Image>().color = Color.green;
                SetScore(score + 1);
                textScore.rectTransform.DOPunchScale(Vector3.one * 1.3f, 0.3f, 3, 5f);
            }
            else
            {
                buttons[index].GetComponent<Image>().color = Color.red;
                // The penalty can push actTime past the limit, and the next UpdateScreen then ends
                // the game.
                actTime += 5;

                // The minus label pops at y 30 at half scale, then grows, rises to 100 and fades
                // to 0.3 alpha over 0.4 s before hiding.
                textMinus.gameObject.SetActive(true);
                textMinus.color = Util.SetAlphaColor(textMinus, 1f);
                textMinus.rectTransform.anchoredPosition = new Vector2(textMinus.rectTransform.anchoredPosition.x, 30);
                textMinus.rectTransform.localScale = Vector3.one * 0.5f;
                textMinus.rectTransform.DOScale(Vector3.one, 0.4f);
                textMinus.DOFade(0.3f, 0.4f);
                textMinus.rectTransform.DOAnchorPos(new Vector2(textMinus.rectTransform.anchoredPosition.x, 100), 0.4f).OnComplete(() =>
                    {
                        textMinus.gameObject.SetActive(false);
                    }
                );
            }

            // No new question appears once a penalty has used the remaining time. ChangeQuestion
            // clears bCanClick before its first yield, so a second click in the same frame is
            // ignored.
            if (actTime < timeLimit)
            {
				StartCoroutine(ChangeQuestion());
			}
        }
    }

    void SetTimer()
    {
        // With maxTimerWidth 500, 30 s left of 60 gives 250 + 80 = 330.
        rectTimer.sizeDelta = new Vector2((timeLimit - actTime) * maxTimerWidth / timeLimit + 80f, rectTimer.sizeDelta.y);
        textTime.text = (timeLimit - actTime).ToString("F1") + "s";
    }

    private void SetScore(int val)
    {
        score = val;
        textScore.text = score.ToString();
    }

    IEnumerator GameOver()
    {
        yield return StartCoroutine(SetQuestionAnimOut());

        GAnalytics.Instance.TrackDeadmatch("End", "Finish", score);

        AdController.Instance.ShowInterstital();

        // The default is 0, so the first finished game sets a best. A score equal to the best also
        // counts as new, because only a lower score takes the first branch.
        int top = PlayerPrefs.GetInt("dmch", 0);

        if (score < top)
        {
            dialog.Show(Dialog.Type.TwoButtons, "RESULT", "SCORE: " + score + "\n<size=44>BEST: " + top + "</size>\n\nPLAY AGAIN ???", Dialog.ResultState.negative, "YEA", "NAH");
        }
        else
        {
            PlayerPrefs.SetInt("dmch", score);
            dialog.Show(Dialog.Type.TwoButtons, "RESULT", "SCORE: " + score + "\n<size=44>NEW BEST SCORE !</size>\n\nPLAY AGAIN ???", Dialog.ResultState.negative, "YEA", "NAH");
        }

        // The handler unsubscribes itself, so replays don't stack subscriptions.
        dialog.OnClicked += Dialog_OnClicked;
    }

    void Dialog_OnClicked (Dialog.ResultState state)
    {
        if (state == Dialog.ResultState.positive)
        {
            // A positive answer replays by switching to this same screen type.
            manager.changeScreen(ScreenManager.ScreenType.DeadGame);
        }
        else
        {
            Resources.UnloadUnusedAssets();
            manager.changeScreen(ScreenManager.ScreenType.MainMenu);
        }

        dialog.OnClicked -= Dialog_OnClicked;
    }

    /// <summary>
    /// After a shuffle, the four buttons take pool names in order, skipping the correct one, and
    /// then one random button is overwritten with the correct name. With the shuffled pool [A, Q,
    /// B, C, D] and answer Q, the buttons become A, B, C, D, and a draw of 2 gives A, B, Q, D. The
    /// pool needs at least four names besides the correct one.
    /// </summary>
    void InitAnswers(ImageQuestion q)
    {
        int index = 0;

        if (q.type == QuestionType.Player)
        {
            Util.Shuffle(alternativesPlayers);

            for (int i = 0; i < textAnswers.Length; i++)
            {
                if (alternativesPlayers[index] == q.nameQ)
                {
                    index = index + 1;
                }

                textAnswers[i].text = alternativesPlayers[index];
                index = index + 1;
            }

            // This overwrites one of the four wrong names, so one distractor is dropped.
            correctAnsIdx = Random.Range(0, 4);
            textAnswers[correctAnsIdx].text = q.nameQ;            
        }
        else
        {
            Util.Shuffle(alternativesTeams);

            for (int i = 0; i < textAnswers.Length; i++)
            {
                if(alternativesTeams[index] == q.nameQ)
                {
                    index = index +1;
                }

                textAnswers[i].text = alternativesTeams[index];
                index = index + 1;
            }

            correctAnsIdx = Random.Range(0, 4);
            textAnswers[correctAnsIdx].text = q.nameQ;
        }
    }

    IEnumerator SetQuestionAnimOut()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().interactable = false;
            
            if(i == buttons.Length - 1)
            {
                yield return buttons[i].DOAnchorPos(new Vector2(-1180, buttons[i].anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetDelay(0.02f * i).WaitForCompletion();
            }
            else
            {
                buttons[i].DOAnchorPos(new Vector2(-1180, buttons[i].anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetDelay(0.02f * i);
            }
        }
    }

    IEnumerator SetQuestionAnimIn()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Image>().color = Color.white;
            buttons[i].GetComponent<Button>().interactable = true;

            buttons[i].anchoredPosition = new Vector2(1180, buttons[i].anchoredPosition.y);

            if(i == buttons.Length - 1)
            {
                yield return buttons[i].DOAnchorPos(new Vector2(0, buttons[i].anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetDelay(0.02f * i).WaitForCompletion();
            }
            else
            {
                buttons[i].DOAnchorPos(new Vector2(0, buttons[i].anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetDelay(0.02f * i);
            }
        }
    }

    IEnumerator ChangeQuestion()
    {
        bCanClick = false;

        // Slots advance before the buttons leave, and each slot that reaches the next position
        // loads the next item, keeping dataIndex ahead of dataAnswers.
        for (int i = 0; i < questions.Length; i++)
        {
            questions[i].MoveNext();

            if (questions[i].ActivePosition == DeadmatchQuestion.Position.next)
            {
                questions[i].InitQuestion(data[dataIndex++]);
            }
        }

        yield return SetQuestionAnimOut();

        // The answers are swapped while the buttons are off screen.
        InitAnswers(data[dataAnswers++]);

        yield return SetQuestionAnimIn();

        bCanClick = true;
    }
}
