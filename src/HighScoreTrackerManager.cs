using UnityEngine;

/// <summary>
/// Counts the round's killed robots and printed documents (damage dealt to the end boss) for the
/// result screens.
/// </summary>
public class HighScoreTrackerManager : Singleton<HighScoreTrackerManager>
{
    private int killedRobots;
    private float printedDokuments;

    public void AddKilledRobots(int amount)
    {
        killedRobots += amount;
    }

    public void AddPrintedDokuments(float amount)
    {
        printedDokuments += amount;
    }

    public int GetKilledRobots()
    {
        return killedRobots;
    }

    public float GetPrintedDokuments()
    {
        return printedDokuments;
    }

    public void Reset()
    {
        killedRobots = 0;
        printedDokuments = 0;
    }
}
