/*
 * Stops movement when a Roboter or Barricade enters the trigger and makes them targets for the
 * Angestellte. Robots wait in a list, and the first one becomes the current target. Each frame,
 * Update checks that target's health. When it reaches zero, Update scores the kill, rewards the
 * closest Angestellter, resets the robot and moves on to the next robot in the list. When no
 * robots are left, the barricade is handled. When there is neither a robot nor a barricade,
 * movement resumes, unless FinalBossZone holds an endboss.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatZone : Singleton<CombatZone>
{
    #region Variables

    /// <summary>
    /// Robots waiting to be fought, in the order they entered; the first entry becomes the next
    /// target.
    /// </summary>
    List<Roboter> targetableRobots = new List<Roboter>();
    Roboter currentRoboter;
    Barricade currentBarricade;

    #endregion

    #region Unity Methodes

    /// <summary>
    /// For each of the four singletons, a missing instance triggers ResetApplicationQuitting and a
    /// second check, and a message is logged if it is still missing.
    /// </summary>
    private void OnEnable()
    {
        if (Singleton<GameManager>.Instance == null)
        {
            Singleton<GameManager>.ResetApplicationQuitting();
            if (Singleton<GameManager>.Instance == null)
            {
                Debug.Log("GAMEMANGER IS STILL NULL");
            }
        }

        if (Singleton<MoveManager>.Instance == null)
        {
            Singleton<MoveManager>.ResetApplicationQuitting();
            if (Singleton<MoveManager>.Instance == null)
            {
                Debug.Log("MoveManager IS STILL NULL");
            }
        }

        if (Singleton<HighScoreTrackerManager>.Instance == null)
        {
            Singleton<HighScoreTrackerManager>.ResetApplicationQuitting();
            if (Singleton<HighScoreTrackerManager>.Instance == null)
            {
                Debug.Log("MoveManager IS STILL NULL");
            }
        }

        if (Singleton<FinalBossZone>.Instance == null)
        {
            Singleton<FinalBossZone>.ResetApplicationQuitting();
            if (Singleton<FinalBossZone>.Instance == null)
            {
                Debug.Log("FinalBossZone IS STILL NULL");
            }
        }
    }
    /// <summary>
    /// Robots are checked first, and the return means a collider that is a robot is never also
    /// treated as a barricade.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.TryGetComponent(out Roboter roboter))
        {

            Singleton<MoveManager>.Instance.StopMoving(false);
            targetableRobots.Add(roboter);

            // Only the first robot to arrive becomes the target at once; later ones wait in the
            // list until Update picks them.
            if (currentRoboter == null)
            {
                currentRoboter = roboter;
                SetTargetForAngestellten();
            }



            roboter.StartCombat();
            return;
        }
        if(other.gameObject.TryGetComponent(out Barricade b))
        {
            Singleton<MoveManager>.Instance.StopMoving(false);
            // A newly entered barricade replaces any current one.
            currentBarricade = b;
            SetBarricadeForAngestellten();
        }

    }

    private void Update()
    {
        if (currentRoboter != null)
        {
            //If current target healt reaches 0 remove it
            if (currentRoboter.GetHealth() <= 0)
            {

                //Keep track of how many robots have been killed in this round
                Singleton<HighScoreTrackerManager>.Instance.AddKilledRobots(1);


                // The Angestellter closest to the dead robot takes its stat modifiers, and also
                // gets health back if the robot had a health boost.
                Angestellter angestellter = Singleton<GameManager>.Instance.GetClosestAngestellte(currentRoboter.transform);

                angestellter.AddTargetsModifiers(currentRoboter.GetStatsController());

                if(currentRoboter.HasHealthBoost())
                {
                    angestellter.RestoreHealth();
                }


                Debug.Log("Reset");

                // The robot is reset before it leaves the list, so it is no longer tracked
                // afterwards.
                currentRoboter.Reset();

                RemoveRobot(currentRoboter);




                // After clearing, a null target is sent to the Angestellte; on the next frame the
                // else branch picks the head of the list, if there is one.
                currentRoboter = null;

                SetTargetForAngestellten();


            }

        }
        else
        {
            if (targetableRobots.Count > 0)
            {
                currentRoboter = targetableRobots[0];
                SetTargetForAngestellten();
            }
            else
            {
                 //Barricade Targetings
                 if (currentBarricade != null)
                 {
                    // A dead barricade is removed from MoveManager before being destroyed, then a
                    // null barricade target is sent.
                    if (currentBarricade.GetHealth() <= 0)
                    {

                        Singleton<MoveManager>.Instance.RemoveObjecte(currentBarricade.gameObject);
                        Destroy(currentBarricade.gameObject);
                        currentBarricade = null;

                        SetBarricadeForAngestellten();
                    }
                }
                else
                {
                    // While an endboss is being fought, movement stays stopped.
                    if (Singleton<FinalBossZone>.Instance.GetTargetEndboss() != null)
                    {
                        return;
                    }

                    // This runs on every frame that has no robot and no barricade, not just once.
                    Singleton<MoveManager>.Instance.ResumeMoving();

                }
            }
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// Passes the current barricade, which can be null, to GameManager.
    /// </summary>
    void SetBarricadeForAngestellten()
    {
        Singleton<GameManager>.Instance.SetTargetBarricadeForAngestellte(currentBarricade);
    }

    /// <summary>
    /// Passes the current robot, which can be null, to GameManager.
    /// </summary>
    void SetTargetForAngestellten()
    {
        Singleton<GameManager>.Instance.SetTargetForAngestellte(currentRoboter);
    }
    #endregion

    #region Public Methodes

    public void RemoveRobot(Roboter robot)
    {
        targetableRobots.Remove(robot);
    }

    #endregion
}
