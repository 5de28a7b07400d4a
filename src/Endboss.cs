/*
 * Runs the end boss fight. Once StartCombat loads stats, each frame picks the closest living
 * Angestellter from GameManager and hits it at a fixed interval. When none is left, it resets all
 * robots, disables drag and drop and starts the result screen. Incoming damage lowers health,
 * updates the life text, counts toward the printed documents score and spawns a floating number.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class Endboss : MonoBehaviour
{
    [SerializeField] private EndbosslifeDisplay lifeDisplay;
    [SerializeField] private StatsController statsController;
    [SerializeField] private Transform spawnPosition;
    [SerializeField] private float attackSpeed = 1.0f;

    private float currentHealth;

    [SerializeField] private DamageNumbersPro.DamageNumber numberPrefab;

    private Angestellter currentTarget;
    /// <summary>
    /// Time.time at which the next hit may land. It starts at 0, so the first hit comes on the
    /// first frame after combat starts.
    /// </summary>
    private float nextAttack;

    [SerializeField] private ResultScreen gameOverScreen;

    private bool combatStarted = false;
    private bool gameEnded = false;

    public void SetEndGame()
    {
        this.gameEnded = true;
    }

    private void Update()
    {
        // Once gameEnded is set, nothing below runs again, so the end sequence happens only once.
        if (gameEnded)
        {
            return;
        }

        if (!combatStarted)
        {
            return;
        }

        if (currentTarget == null)
        {
            currentTarget = GameManager.Instance.GetClosestAngestellte(transform);
            if (currentTarget == null)
            {
                // no one is found alive

                Roboter[] roboters = FindObjectsByType<Roboter>(FindObjectsSortMode.None);

                foreach (var roboter in roboters)
                {
                    roboter.Reset();
                }

                // When Instance reads null, ResetApplicationQuitting is called before Instance is
                // read again, so the drag and drop object can still be disabled.
                if (DragDropManager.Instance == null)
                {
                    DragDropManager.ResetApplicationQuitting();
                    DragDropManager.Instance.gameObject.SetActive(false);
                }
                else
                {
                    DragDropManager.Instance.gameObject.SetActive(false);
                }

                gameOverScreen.gameObject.SetActive(true);
                gameOverScreen.StartShowHighscore();

                this.gameEnded = true;

                return;
            }
        }

        // attackSpeed is the gap in seconds between hits, so a value of 1.5 gives one hit every
        // 1.5 seconds.
        if (Time.time >= nextAttack)
        {
            Hit();
            nextAttack = Time.time + attackSpeed;
        }
    }

    private void Hit()
    {
        if (currentTarget != null)
        {
            currentTarget.TakeDamage(statsController.GetDamage(), true);
        }
    }

    public void StartCombat()
    {
        combatStarted = true;

        // Health and hit interval come from the StatsController, so its modifiers must be set
        // before this call.
        currentHealth = statsController.GetHealth();

        lifeDisplay.UpdateUI(statsController.GetHealth());

        this.attackSpeed = statsController.GetAttackSpeed();
    }

    public float GetHealth()
    {
        return currentHealth;
    }

    public void TakeDamage(float damage)
    {
        // Track print
        Singleton<HighScoreTrackerManager>.Instance.AddPrintedDokuments(damage);

        var health = currentHealth - damage;

        // The stored health may drop below zero, while only the displayed value is clamped to 0.
        // For example, 3 health taking 5 damage stores -2 and shows 0.
        currentHealth = health;

        if (health < 0)
        {
            health = 0;
        }

        lifeDisplay.UpdateUI(health);

        // random position for damage numberz
        float dx = 1f;
        float dy = 1f;

        float px = UnityEngine.Random.Range(-dx, dx);
        float py = UnityEngine.Random.Range(-dy, dy);

        Vector3 newPosition = new Vector3(spawnPosition.position.x + px, spawnPosition.position.y + py, spawnPosition.position.z);

        numberPrefab.Spawn(newPosition, damage);
    }
}
