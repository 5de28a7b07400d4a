using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's Angestellte and hands each fight's target to those still alive.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    [SerializeField] private List<Angestellter> angestellte = new List<Angestellter>();

    /// <summary>
    /// The living Angestellter nearest to the given transform, or null when none is left.
    /// </summary>
    public Angestellter GetClosestAngestellte(Transform target)
    {
        Angestellter closest = null;
        float minDistance = float.MaxValue;

        foreach (var angestellter in angestellte)
        {
            if (angestellter == null)
            {
                continue;
            }

            float distance = Vector2.Distance(target.position, angestellter.transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                closest = angestellter;
            }
        }

        return closest;
    }

    public void SetTargetForAngestellte(Roboter roboter)
    {
        foreach (var angestellter in angestellte)
        {
            if (angestellter != null)
            {
                angestellter.SetTarget(roboter);
            }
        }
    }

    public void SetTargetBarricadeForAngestellte(Barricade barricade)
    {
        foreach (var angestellter in angestellte)
        {
            if (angestellter != null)
            {
                angestellter.SetBarricade(barricade);
            }
        }
    }

    public void SetEndbossForAngestellte(Endboss endboss)
    {
        foreach (var angestellter in angestellte)
        {
            if (angestellter != null)
            {
                angestellter.SetEndboss(endboss);
            }
        }
    }
}
