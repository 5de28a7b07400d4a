/*
 * A ScriptableObject asset holding base level, health, damage and attack speed, which
 * StatsController reads and adds its modifiers to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Stat", menuName = "Stats/Stat")]
public class Stats : ScriptableObject
{
    public int level;
    public int health;
    public int damage;
    public float attackSpeed;

    public float GetAttackSpeed()
    {
        return attackSpeed;
    }

    public int GetDamage()
    {
        return damage;
    }

    public int GetHealth()
    {
        return health;
    }

    public int GetLevel()
    {
        return level;
    }
}
