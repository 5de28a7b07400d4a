using System;
using UnityEngine;

/// <summary>
/// The player's money; OnChangeMoney is raised on every change.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    public event Action OnChangeMoney;

    [SerializeField] private int money;

    public void AddMoney(int amount)
    {
        money += amount;
        OnChangeMoney?.Invoke();
    }

    public void SpendMoney(int amount)
    {
        money -= amount;
        OnChangeMoney?.Invoke();
    }

    public int GetMoney()
    {
        return money;
    }
}
