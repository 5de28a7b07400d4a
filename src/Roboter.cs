/*
 * Drives a draggable robot through its jobs. Dropping it near a PowerField makes it mine money,
 * boost its level, join the mover or buy a one-off upgrade, and StartCombat turns it into a
 * fighter that hits the closest Angestellter. Update branches on the current PowerType, with each
 * timed job keeping a Time.time stamp and feeding a cooldown bar. StatsController holds the level,
 * health and damage modifiers, which Reset zeroes while a timed reset state blocks dragging. When
 * no Angestellter is left, every robot is reset and the result screen starts.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class Roboter : MonoBehaviour, IDragable
{
    [SerializeField] private string name;
    [SerializeField] private CooldownBarDisplay barDisplay;

    [SerializeField] private BoxCollider2D boxCollider2D;

    [SerializeField] private float detectionRadius = 1f;
    [SerializeField] private float progressCooldown = 0.5f;
    [SerializeField] private float maxHealth = 10f;
    [SerializeField] private float progressLevelCooldown = 0.5f;
    [SerializeField] private float resetingSpeed = 5f;

    [SerializeField] private PositionSetter positionSetter;

    /// <summary>
    /// nextProgress, nextLevelProgress and nextReset are Time.time stamps at which the current
    /// timed job next completes.
    /// </summary>
    private float nextProgress;
    private float currentHealth;
    private float nextLevelProgress;
    private float nextReset;

    [SerializeField] private GameObject baricade;
    [SerializeField] private Transform baricadeSpawnPosition;

    private Angestellter currentTarget;
    private float nextAttack;
    [SerializeField] private float attackSpeed = 1.0f;
    [SerializeField] private DamageNumbersPro.DamageNumber numberPrefab;
    [SerializeField] private DamageNumbersPro.DamageNumber moneyNumbersPrefab;
    [SerializeField] private StatsDisplay statsDisplay;
    [SerializeField] private StatsController statsController;

    [SerializeField] private GameObject healthSprite;
    private bool hasHealthBoost = false;

    [SerializeField] private SpriteRenderer spriteRendererBaseMesh;
    [SerializeField] private Color baseColorBaseMesh;
    [SerializeField] private Color resetingColorBaseMesg;

    [SerializeField] private ResultScreen gameOverScreen;

    [SerializeField] private AudioSource audioScource;

    [SerializeField] private AudioMixerGroup moneyMicerGroup;
    [SerializeField] private AudioMixerGroup sfxMixerGroupd;
    [SerializeField] private AudioClip mineMoneyClip;
    [SerializeField] private AudioClip boostClip;

    /// <summary>
    /// Current job; Update, BeginDrag, StartCombat and CanDragged all branch on it.
    /// </summary>
    private PowerType powerType;

    /// <summary>
    /// Snaps the robot to its PositionSetter home, hides the stats panel and starts at full
    /// serialized health.
    /// </summary>
    private void Start()
    {
        statsDisplay.SetRobot(this);
        positionSetter.SetPositiontoThis(transform);
        statsDisplay.gameObject.SetActive(false);

        spriteRendererBaseMesh.color = baseColorBaseMesh;

        currentHealth = maxHealth;
    }

    private void Update()
    {
        // Standing by or riding the mover needs no per-frame work here.
        if (powerType == PowerType.StandBy || PowerType.Mover == powerType)
        {
            return;
        }

        if (PowerType.Money == powerType)
        {
            var diff = nextProgress - Time.time;
            // Bar fill is the elapsed share of the cooldown: with a 0.5 second cooldown and 0.2
            // seconds left it is 1 - 0.4 = 0.6.
            var remaining = 1f - (diff) / progressCooldown;
            barDisplay.SetValue(remaining);

            // StartMining does not reset nextProgress, so a stamp already in the past makes the
            // first coin come on the next frame.
            if (Time.time >= nextProgress)
            {
                Mine();
                nextProgress = Time.time + progressCooldown;
            }
        }

        if (PowerType.LevelBoost == powerType)
        {
            var diff = nextLevelProgress - Time.time;
            // Same fill rule as mining, using the level cooldown.
            var remaining = 1f - (diff) / progressLevelCooldown;
            barDisplay.SetValue(remaining);

            if (Time.time >= nextLevelProgress)
            {
                BoostLevel();
                nextLevelProgress = Time.time + progressLevelCooldown;
            }
        }

        if (PowerType.Combat == powerType)
        {
            if (currentTarget == null)
            {
                // A target is only sought when currentTarget is null, so the robot keeps hitting
                // one Angestellter until that reference becomes null.
                currentTarget = GameManager.Instance.GetClosestAngestellte(transform);
                if (currentTarget == null)
                {
                    // no one is found alive

                    Roboter[] roboters = FindObjectsByType<Roboter>(FindObjectsSortMode.None);

                    // Resetting every robot, this one included, moves them all out of Combat, so
                    // this branch does not run again on later frames.
                    foreach (var roboter in roboters)
                    {
                        roboter.Reset();
                    }

                    // When Instance reads null, ResetApplicationQuitting is called before Instance
                    // is read again, so drag and drop still gets disabled.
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

                    return;
                }
            }

            // nextAttack starts at 0, so the first hit lands on the first frame with a target,
            // then one hit per attackSpeed seconds.
            if (Time.time >= nextAttack)
            {
                Hit();
                nextAttack = Time.time + attackSpeed;
            }
        }

        if (PowerType.Reseting == powerType)
        {
            var diff = nextReset - Time.time;
            var remaining = 1f - (diff) / resetingSpeed;
            barDisplay.SetValue(remaining);

            // After resetingSpeed seconds the robot returns to StandBy, gets its base color back
            // and hides the bar, which makes it draggable again.
            if (Time.time >= nextReset)
            {
                powerType = PowerType.StandBy;
                spriteRendererBaseMesh.color = baseColorBaseMesh;
                barDisplay.gameObject.SetActive(false);
            }
        }
    }

    public StatsController GetStatsController()
    {
        return statsController;
    }

    /// <summary>
    /// Puts the robot into a timed reset. A mover member is removed from MoveManager first, then
    /// the timer starts, the health boost is dropped, the robot snaps home, the bar turns to the
    /// reset color and all stat modifiers are zeroed. With the default resetingSpeed of 5 it stays
    /// locked for 5 seconds.
    /// </summary>
    public void Reset()
    {
        if (powerType == PowerType.Mover)
        {
            RemoveFromMover();
        }

        powerType = PowerType.Reseting;
        nextReset = Time.time + resetingSpeed;

        hasHealthBoost = false;
        healthSprite.gameObject.SetActive(false);

        positionSetter.SetPositiontoThis(transform);

        barDisplay.SetColor(BarColor.Reseting);

        spriteRendererBaseMesh.color = resetingColorBaseMesg;

        statsController.ResetModifiers();

        currentTarget = null;
    }

    #region IDragable

    /// <summary>
    /// Mover, Money and LevelBoost are ended and set to StandBy before dragging. The collider stays
    /// off until EndDrag, and the stats panel stays visible meanwhile.
    /// </summary>
    public void BeginDrag()
    {
        boxCollider2D.enabled = false;

        Debug.Log("Begin Drag Robot: " + this.name);

        switch (powerType)
        {
            case PowerType.Mover:
            {
                RemoveFromMover();
                break;
            }
            case PowerType.Money:
            {
                EndMining();
                break;
            }
            case PowerType.LevelBoost:
            {
                EndLeveling();
                break;
            }
        }

        statsDisplay.gameObject.SetActive(true);
        statsController.ApplyToDisplay(statsDisplay);
    }

    public void Drag(Vector2 position)
    {
        transform.position = position;
    }

    public void EndDrag()
    {
        boxCollider2D.enabled = true;

        Debug.Log("End Drag Robot: " + this.name);

        statsDisplay.gameObject.SetActive(false);

        // The nearest PowerField within detectionRadius decides the new job; with none in range
        // the robot is left in StandBy with a hidden bar.
        PowerField closestPowerField = FindClosestPowerField();
        if (closestPowerField != null)
        {
            UpdateRobotState(closestPowerField);
        }
        else
        {
            EndMining();

            powerType = PowerType.StandBy;
        }
    }

    #endregion

    /// <summary>
    /// Ends any mover, mining or level job, then switches to Combat with a life bar. maxHealth is
    /// taken from the current stats, so the bar starts full.
    /// </summary>
    public void StartCombat()
    {
        Debug.Log("Start Combat");

        switch (powerType)
        {
            case PowerType.Mover:
            {
                RemoveFromMover();
                break;
            }
            case PowerType.Money:
            {
                EndMining();
                break;
            }
            case PowerType.LevelBoost:
            {
                EndLeveling();
                break;
            }
        }

        powerType = PowerType.Combat;

        barDisplay.gameObject.SetActive(true);
        barDisplay.SetColor(BarColor.Life);

        maxHealth = statsController.GetHealth();
        SetHealth(statsController.GetHealth());
    }

    public float GetHealth()
    {
        return currentHealth;
    }

    /// <summary>
    /// The bar shows health as a share of maxHealth, so 15 of 20 fills it to 0.75.
    /// </summary>
    private void SetHealth(float health)
    {
        currentHealth = health;

        barDisplay.SetValue(currentHealth / maxHealth);
    }

    private void Hit()
    {
        if (currentTarget != null)
        {
            currentTarget.TakeDamage(statsController.GetDamage(), false);
        }
    }

    #region PowerFields

    /// <summary>
    /// The local powerType is the field's type, not the robot's state. Only Money, Mover and
    /// LevelBoost change the robot's state, while the other fields apply a one-off purchase and
    /// leave the state unchanged.
    /// </summary>
    private void UpdateRobotState(PowerField powerField)
    {
        PowerType powerType = powerField.GetPowerType();

        switch (powerType)
        {
            case PowerType.Money:
            {
                StartMining();
                break;
            }
            case PowerType.Mover:
            {
                AddtoMover();
                break;
            }
            case PowerType.LevelBoost:
            {
                StartLeveling();
                break;
            }
            case PowerType.Life:
            {
                // A robot can hold one health boost at a time; Reset clears it, allowing another
                // purchase.
                if (!hasHealthBoost)
                {
                    if (powerField.HasEnoughCost())
                    {
                        AddHealthBoost();
                        powerField.IncreasePrize();
                    }
                }

                break;
            }
            case PowerType.DamageBoost:
            {
                // Each purchase feeds the field's current multiplier into AddDamageModifier, so
                // buying 1.5 then 2 gives a modifier of 3. The field then raises its multiplier
                // and price.
                if (powerField.HasEnoughCost())
                {
                    statsController.AddDamageModifier(powerField.GetMultiplier());

                    powerField.IncreaseMultiplier();
                    powerField.IncreasePrize();
                }

                break;
            }
            case PowerType.Barricade:
            {
                if (powerField.HasEnoughCost())
                {
                    CreateBarricade();
                    powerField.IncreasePrize();
                }

                break;
            }
        }
    }

    private void AddHealthBoost()
    {
        hasHealthBoost = true;
        healthSprite.gameObject.SetActive(true);
    }

    private void CreateBarricade()
    {
        // The barricade is spawned at the robot's barricade spawn point and handed to MoveManager
        // like a mover member.
        GameObject barricade =
            Instantiate(baricade, baricadeSpawnPosition.position, Quaternion.identity);
        MoveManager.Instance.AddObject(barricade);
    }

    public bool HasHealthBoost()
    {
        return hasHealthBoost;
    }

    #endregion

    #region money

    private void StartMining()
    {
        powerType = PowerType.Money;
        barDisplay.gameObject.SetActive(true);
        barDisplay.SetColor(BarColor.Money);
    }

    private void Mine()
    {
        audioScource.clip = mineMoneyClip;
        audioScource.outputAudioMixerGroup = moneyMicerGroup;
        audioScource.volume = .8f;
        audioScource.Play();

        // Each tick yields exactly one coin, so the default 0.5 second cooldown gives two coins
        // per second.
        int minAmount = 1;
        moneyNumbersPrefab.Spawn(transform.position, minAmount);
        Singleton<ResourceManager>.Instance.AddMoney(minAmount);
    }

    private void EndMining()
    {
        powerType = PowerType.StandBy;
        barDisplay.SetValue(0f);
        this.barDisplay.gameObject.SetActive(false);
    }

    #endregion

    #region levelBoost

    private void StartLeveling()
    {
        // Unlike mining, the first boost waits a full cooldown from the start of leveling.
        nextLevelProgress = Time.time + progressLevelCooldown;
        powerType = PowerType.LevelBoost;
        barDisplay.gameObject.SetActive(true);
        barDisplay.SetColor(BarColor.Boost);

        statsDisplay.gameObject.SetActive(true);
        statsController.ApplyToDisplay(statsDisplay);
    }

    private void BoostLevel()
    {
        audioScource.clip = boostClip;
        audioScource.outputAudioMixerGroup = sfxMixerGroupd;
        audioScource.volume = 1f;
        audioScource.Play();

        // Each boost adds one level and 5 health and refills current health to the new total, so a
        // robot with 10 base health reaches 25 after three boosts.
        statsController.AddLevelModifier(1);
        statsController.AddHealthModifier(5);
        currentHealth = statsController.GetHealth();
    }

    private void EndLeveling()
    {
        powerType = PowerType.StandBy;
        barDisplay.SetValue(0f);
        this.barDisplay.gameObject.SetActive(false);

        statsDisplay.gameObject.SetActive(false);
    }

    #endregion

    #region mover

    private void AddtoMover()
    {
        powerType = PowerType.Mover;
        // While in the Mover state the robot does nothing in Update.
        MoveManager.Instance.AddObject(this.gameObject);
    }

    private void RemoveFromMover()
    {
        MoveManager.Instance.RemoveObjecte(this.gameObject);
        powerType = PowerType.StandBy;
    }

    #endregion

    #region helper

    private PowerField FindClosestPowerField()
    {
        // Picks the PowerField whose center is nearest among the colliders touching the detection
        // circle, and returns null when none is found.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius);
        PowerField closestPowerField = null;
        float minDistance = float.MaxValue;

        foreach (var hitCollider in hitColliders)
        {
            PowerField powerField = hitCollider.GetComponent<PowerField>();
            if (powerField != null)
            {
                float distance = Vector2.Distance(transform.position, powerField.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestPowerField = powerField;
                }
            }
        }

        return closestPowerField;
    }

    #endregion

    public bool CanDragged()
    {
        // Fighting and resetting robots can't be dragged.
        return this.powerType != PowerType.Combat && this.powerType != PowerType.Reseting;
    }

    public void TakeDamage(float damage)
    {
        // Health is not clamped, so it and the bar value can go below zero.
        SetHealth(GetHealth() - damage);

        numberPrefab.Spawn(transform.position, damage);
    }

    private void OnMouseEnter()
    {
        statsDisplay.gameObject.SetActive(true);
        statsController.ApplyToDisplay(statsDisplay);
    }

    public void OnMouseExit()
    {
        // While leveling, the stats panel opened by StartLeveling stays visible after the pointer
        // leaves.
        if (powerType == PowerType.LevelBoost)
        {
            return;
        }

        statsDisplay.gameObject.SetActive(false);
    }
}
