/*
 * Shows a cooldown or health bar as a slider whose fill image takes one of four serialized colors.
 * Callers such as Roboter pick the color for the current job and push the fill value each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class CooldownBarDisplay : MonoBehaviour
{
    [SerializeField] private Slider slider;
    [SerializeField] private Image image;

    [SerializeField] private Color resetingColor;
    [SerializeField] private Color lifeColor;
    [SerializeField] private Color moneyColor;
    [SerializeField] private Color boostColor;

    public void SetColor(BarColor color)
    {
        // Any other BarColor value leaves the image color as it was.
        switch (color)
        {
            case BarColor.Reseting:
                image.color = resetingColor;
                break;
            case BarColor.Life:
                image.color = lifeColor;
                break;
            case BarColor.Money:
                image.color = moneyColor;
                break;
            case BarColor.Boost:
                image.color = boostColor;
                break;
        }
    }

    public void SetValue(float value)
    {
        slider.value = value;
    }
}
