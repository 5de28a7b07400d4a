using UnityEngine;

/// <summary>
/// Field a robot is dropped on. Life, DamageBoost and Barricade sell for a price that rises after
/// each purchase; DamageBoost also hands on a multiplier that rises the same way.
/// </summary>
public class PowerField : MonoBehaviour
{
    [SerializeField] private PowerType powerType;
    [SerializeField] private int prize;
    [SerializeField] private int prizeStep;
    [SerializeField] private float multiplier = 1.5f;
    [SerializeField] private float multiplierStep = 0.5f;

    public PowerType GetPowerType()
    {
        return powerType;
    }

    public bool HasEnoughCost()
    {
        return Singleton<ResourceManager>.Instance.GetMoney() >= prize;
    }

    /// <summary>
    /// Takes the price from the money, then raises it for the next purchase.
    /// </summary>
    public void IncreasePrize()
    {
        Singleton<ResourceManager>.Instance.SpendMoney(prize);
        prize += prizeStep;
    }

    public float GetMultiplier()
    {
        return multiplier;
    }

    public void IncreaseMultiplier()
    {
        multiplier += multiplierStep;
    }
}
