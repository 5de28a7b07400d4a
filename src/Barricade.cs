using UnityEngine;

/// <summary>
/// Bought on the Barricade field and moved into the CombatZone, where the staff fight it down.
/// </summary>
public class Barricade : MonoBehaviour
{
    [SerializeField] private float health = 10f;

    public float GetHealth()
    {
        return health;
    }

    public void TakeDamage(float damage)
    {
        health -= damage;
    }
}
