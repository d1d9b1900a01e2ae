/*
 * Animates the highscore screen on enable. The new-highscore label pops in, and its completion
 * runs ShowScore. ShowScore pops in the score label, counts it up from 0 to the stored highscore,
 * and after a delay pops in the tap-to-continue prompt. The brag button shows only while the
 * player is logged in to Facebook. OnDisable cancels the tweens on this object, the prompt and the
 * new-highscore label.
 */
using System.Collections;
using UnityEngine;

public class ShowHighscoreAmount : MonoBehaviour {
    public UILabel highscoreLabel;
    public GameObject newHighscoreLabel;
    public GameObject tapToContinue;
    public GameObject BragButton;
    public float timeToWaitForTapToContinue = 1.0f;
    public float tweenScaleTime = 1.0f;
    public float tweenScoreTime = 2.0f;
    void OnEnable () {
        tapToContinue.SetActive(false);
        highscoreLabel.gameObject.SetActive(false);
        newHighscoreLabel.transform.localScale = Vector3.zero;
        LeanTween.scale(newHighscoreLabel, Vector3.one, tweenScaleTime).setEase(LeanTweenType.easeOutBack).setOnComplete(ShowScore);
        highscoreLabel.text = StatsManager.GetStat("Highscore").ToString();

        if (Facebook.Unity.FB.IsLoggedIn) {
            BragButton.SetActive(true);
        } else {
            BragButton.SetActive(false);
        }
    }

    public void ShowScore()
    {
        highscoreLabel.transform.localScale = Vector3.zero;
        highscoreLabel.gameObject.SetActive(true);
        LeanTween.scale(highscoreLabel.gameObject, Vector3.one, tweenScaleTime).setEase(LeanTweenType.easeOutBack);

        float score = StatsManager.GetStat("Highscore");
        // The count-up tween runs on this gameObject, which OnDisable cancels. Each update
        // truncates the value to an int, so 1234.7 shows as 1234.
        LeanTween.value(gameObject, TweenHighscore, 0, score, tweenScoreTime).setEase(LeanTweenType.easeOutQuart);

        StartCoroutine(ShowTapToContinue());
    }

    public void TweenHighscore(float value)
    {
        int presentableScore = (int) value;
        highscoreLabel.text = presentableScore.ToString();
    }

    IEnumerator ShowTapToContinue() {
        yield return new WaitForSeconds ( timeToWaitForTapToContinue );
        tapToContinue.transform.localScale = Vector3.zero;
        tapToContinue.SetActive(true);
        LeanTween.scale(tapToContinue, Vector3.one, tweenScaleTime).setEase(LeanTweenType.easeOutBack);
    }
    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        LeanTween.cancel(tapToContinue);
        LeanTween.cancel(newHighscoreLabel);
    }
}
