/*
 * When an Endboss enters, stops movement, swaps the path display for the boss life display, hands
 * the boss to the Angestellte and starts combat. Update watches the boss's health. At zero it
 * resets every Roboter, disables the DragDropManager object, ends the boss's game and shows the
 * highscore result screen.
 */
using UnityEngine;


public class FinalBossZone : Singleton<FinalBossZone>
{
    [SerializeField] GameObject pathDisplay;
    [SerializeField] GameObject endbossLife;

    [SerializeField] ResultScreen winningScrren;

    Endboss currentTarget;

    /// <summary>
    /// Latch that makes the end-of-game sequence run only once.
    /// </summary>
    bool gameEnded = false;

    /// <summary>
    /// CombatZone reads this to keep movement stopped during the boss fight.
    /// </summary>
    public Endboss GetTargetEndboss()
    {
        return currentTarget;
    }

    #region unityMethodes
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.TryGetComponent(out Endboss endboss))
        {
            Singleton<MoveManager>.Instance.StopMoving(true);
            currentTarget = endboss;
            pathDisplay.SetActive(false);
            endbossLife.SetActive(true);
            Singleton<GameManager>.Instance.SetEndbossForAngestellte(currentTarget);
            currentTarget.StartCombat();
        }
    }

    private void Update()
    {
        if (gameEnded) return;
        if(currentTarget != null)
        {
            if(currentTarget.GetHealth() <= 0)
            {
                // Searches the whole scene for Roboter objects, unsorted, so every robot is reset.
                Roboter[] roboters = FindObjectsByType<Roboter>(FindObjectsSortMode.None);

                foreach (Roboter item in roboters)
                {
                    item.Reset();
                }



                // Both branches deactivate the DragDropManager object; the first one resets the
                // singleton first.
                if (Singleton<DragDropManager>.Instance == null)
                {
                    Singleton<DragDropManager>.ResetApplicationQuitting();
                    Singleton<DragDropManager>.Instance.gameObject.SetActive(false);

                }
                else
                {
                    Singleton<DragDropManager>.Instance.gameObject.SetActive(false);
                }


                currentTarget.SetEndGame();
                winningScrren.gameObject.SetActive(true);
                winningScrren.StartShowHighscore();

                // Set last, so later frames return at the top of Update.
                gameEnded = true;
            }
        }
        
    }
    #endregion
}
