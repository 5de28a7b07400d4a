/*
 * Plays the end screen. StartShowHighscore reads kills and printed documents from the high score
 * tracker. Three chained coroutines then count up kills, documents and total score, each over two
 * seconds with a spinning sound and a half second pause between them. The tracker is reset at the
 * end.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;

public class ResultScreen : MonoBehaviour
{
    [SerializeField] private TMP_Text killedRobotsDisplay;
    [SerializeField] private TMP_Text dokumentsPrintedDisplay;
    [SerializeField] private TMP_Text score;

    [SerializeField] private AudioSource spinWheel;

    private float killedRobots;
    private float dokumentsPrinted;

    public void StartShowHighscore()
    {
        Debug.Log("Start Result Screen");
        killedRobots = HighScoreTrackerManager.Instance.GetKilledRobots();
        dokumentsPrinted = HighScoreTrackerManager.Instance.GetPrintedDokuments();

        // Coroutines are started by name, so these strings must match the method names exactly.
        StartCoroutine("SumUpKilledRobots");
    }

    IEnumerator SumUpKilledRobots()
    {
        spinWheel.Play();
        float lerpCounter = 0;

        while (lerpCounter < 2f)
        {
            lerpCounter += Time.deltaTime;
            // Mathf.Lerp clamps its fraction to 1, so after two seconds the number reaches
            // killedRobots; the check below also caps it.
            var number = Mathf.Lerp(0f, killedRobots, lerpCounter / 2);

            if (number >= killedRobots)
            {
                number = killedRobots;
            }

            UpdateKilledRobotsText(number);

            yield return null;
        }

        spinWheel.Stop();

        yield return new WaitForSeconds(.5f);

        StartCoroutine("SumUpPrintedDokuments");
    }

    IEnumerator SumUpPrintedDokuments()
    {
        spinWheel.Play();
        float lerpCounter = 0;

        while (lerpCounter < 2f)
        {
            lerpCounter += Time.deltaTime;
            var number = Mathf.Lerp(0f, dokumentsPrinted, lerpCounter / 2);

            if (number >= dokumentsPrinted)
            {
                number = dokumentsPrinted;
            }

            UpdatePrintedDokuments(number);

            yield return null;
        }

        spinWheel.Stop();

        yield return new WaitForSeconds(.5f);

        StartCoroutine("ScoreEnd");
    }

    IEnumerator ScoreEnd()
    {
        spinWheel.Play();

        // Each kill is worth 100 and each printed document 10, so 3 kills and 25 documents give
        // 550.
        float score = (killedRobots * 100) + (dokumentsPrinted * 10);

        float lerpCounter = 0;

        while (lerpCounter < 2f)
        {
            lerpCounter += Time.deltaTime;
            var number = Mathf.Lerp(0f, score, lerpCounter / 2);

            if (number >= score)
            {
                number = score;
            }

            UpdateScore(number);

            yield return null;
        }

        spinWheel.Stop();

        // The tracker is cleared only after the score has been shown, roughly seven seconds after
        // the start.
        HighScoreTrackerManager.Instance.Reset();
    }

    private void UpdateKilledRobotsText(float number)
    {
        // Shows two decimals, so 12.5 appears as 12.50.
        killedRobotsDisplay.text = string.Format("{0:0.00}", number);
    }

    private void UpdatePrintedDokuments(float number)
    {
        dokumentsPrintedDisplay.text = string.Format("{0:0.00}", number);
    }

    private void UpdateScore(float number)
    {
        score.text = string.Format("{0:0.00}", number);
    }
}
