using UnityEngine;

/// <summary>
/// Staff member that hits its target at its attack interval: the robot first, else the barricade,
/// else the end boss. Its object is destroyed once its health is gone.
/// </summary>
public class Angestellter : MonoBehaviour
{
    [SerializeField] private StatsController statsController;
    [SerializeField] private StatsDisplay statsDisplay;

    private float currentHealth;
    private float nextAttack;

    private Roboter currentTarget;
    private Barricade currentBarricade;
    private Endboss currentEndboss;

    #region Unity Methodes

    private void Start()
    {
        statsDisplay.SetAnge(this);
        statsDisplay.gameObject.SetActive(false);

        currentHealth = statsController.GetHealth();
    }

    private void Update()
    {
        if (Time.time < nextAttack)
        {
            return;
        }

        if (currentTarget != null)
        {
            currentTarget.TakeDamage(statsController.GetDamage());
        }
        else if (currentBarricade != null)
        {
            currentBarricade.TakeDamage(statsController.GetDamage());
        }
        else if (currentEndboss != null)
        {
            currentEndboss.TakeDamage(statsController.GetDamage());
        }
        else
        {
            return;
        }

        nextAttack = Time.time + statsController.GetAttackSpeed();
    }

    private void OnMouseEnter()
    {
        statsDisplay.gameObject.SetActive(true);
        statsController.ApplyToDisplay(statsDisplay);
    }

    private void OnMouseExit()
    {
        statsDisplay.gameObject.SetActive(false);
    }

    #endregion

    #region Targets

    public void SetTarget(Roboter roboter)
    {
        currentTarget = roboter;
    }

    public void SetBarricade(Barricade barricade)
    {
        currentBarricade = barricade;
    }

    public void SetEndboss(Endboss endboss)
    {
        currentEndboss = endboss;
    }

    #endregion

    #region Public Methodes

    /// <summary>
    /// fromEndboss is true when the end boss hits, false for a robot.
    /// </summary>
    public void TakeDamage(float damage, bool fromEndboss)
    {
        currentHealth -= damage;

        if (currentHealth <= 0)
        {
            Debug.Log("Angestellter gone: " + gameObject.name);
            Destroy(gameObject);
        }
    }

    public void RestoreHealth()
    {
        currentHealth = statsController.GetHealth();
    }

    public void AddTargetsModifiers(StatsController targetStats)
    {
        statsController.ApplyStats(targetStats);
    }

    public StatsController GetStatsController()
    {
        return statsController;
    }

    #endregion
}
