/*
 * Keeps a text label showing the current money. It subscribes UpdateUI to the resource manager's
 * money change event while enabled and unsubscribes when disabled.
 */
using UnityEngine;
using TMPro;

public class RessourceDisplay : MonoBehaviour
{
    [SerializeField] private TMP_Text ressourceText;

    private void OnEnable()
    {
        if (ResourceManager.Instance != null)
        {
            ResourceManager.Instance.OnChangeMoney += UpdateUI;
        }
        else
        {
            // When Instance reads null, ResetApplicationQuitting is called before Instance is read
            // again to subscribe.
            ResourceManager.ResetApplicationQuitting();
            ResourceManager.Instance.OnChangeMoney += UpdateUI;
        }
    }

    private void OnDisable()
    {
        if (ResourceManager.Instance != null)
        {
            ResourceManager.Instance.OnChangeMoney -= UpdateUI;
        }
    }

    public void UpdateUI()
    {
        var money = ResourceManager.Instance.GetMoney();
        ressourceText.text = money.ToString();
    }
}
