/*
 * Combines a base Stats asset with runtime modifiers. The level, health and attack speed modifiers
 * add to the base values, while the damage modifier multiplies the level to give damage. Robot
 * jobs and power fields raise the modifiers, ResetModifiers zeroes them, and ApplyToDisplay pushes
 * level and multiplier to a StatsDisplay.
 */
using UnityEngine;

public class StatsController : MonoBehaviour
{
    [SerializeField] private Stats stats;

    private int levelModifier;
    public float healthModifier;
    public float damageModifier;
    public float attackSpeedModifier;

    public void ApplyToDisplay(StatsDisplay display)
    {
        display.SetMultiplierStat();
        display.SetLevelStat(GetLevel());
    }

    public void ResetModifiers()
    {
        levelModifier = 0;
        healthModifier = 0;
        damageModifier = 0;
        attackSpeedModifier = 0;
    }

    /// <summary>
    /// Copies another controller's attack speed and damage modifiers and grants its level modifier
    /// plus one as levels, with 5 health per level. A source with levelModifier 2 adds 3 levels and
    /// 15 health.
    /// </summary>
    public void ApplyStats(StatsController statsController)
    {
        AddAttackSpeedModifier(statsController.attackSpeedModifier);
        AddDamageModifier(statsController.damageModifier);

        var levelModifier = statsController.levelModifier + 1;
        AddLevelModifier(levelModifier);
        AddHealthModifier(levelModifier * 5);
    }

    public void AddAttackSpeedModifier(float attackSpeed)
    {
        attackSpeedModifier += attackSpeed;
    }

    public void AddDamageModifier(float damage)
    {
        Debug.Log("Damage  before: " + damage);

        Debug.Log("Damage Modifer before: " + damageModifier);
        // A zero modifier takes the new value as is; later values multiply in, and values below
        // 0.01 are ignored.
        if (damageModifier == 0)
        {
            Debug.Log("Damagermodifier = 0");
            damageModifier = damage;
        }
        else if (damage >= 0.01f)
        {
            Debug.Log("Damage  > 0" + damage);
            Debug.Log("Damage  calc" + (damageModifier * damage));
            damageModifier *= damage;
        }

        Debug.Log("Damage Modifer After: " + damageModifier);
    }

    public void AddHealthModifier(int health)
    {
        healthModifier += health;
    }

    public void AddLevelModifier(int level)
    {
        levelModifier += level;
    }

    public float GetAttackSpeed()
    {
        return attackSpeedModifier + stats.GetAttackSpeed();
    }

    public float GetDamage()
    {
        float damage;
        // Damage is the level, scaled by the modifier once one is set: level 3 with modifier 1.5
        // gives 4.5.
        if (damageModifier == 0)
        {
            damage = GetLevel();
        }
        else
        {
            damage = GetLevel() * damageModifier;
        }

        Debug.Log("Damage: " + damage);
        return damage;
    }

    public float GetHealth()
    {
        return healthModifier + stats.GetHealth();
    }

    public int GetLevel()
    {
        return levelModifier + stats.GetLevel();
    }
}
