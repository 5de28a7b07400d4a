/*
 * Writes the given boss health as plain text into a TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class EndbosslifeDisplay : MonoBehaviour
{
    [SerializeField] private TMP_Text text;

    public void UpdateUI(float health)
    {
        text.text = health.ToString();
    }
}
