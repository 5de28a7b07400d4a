/*
 * Sets a progress slider to a value the caller passes to SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathProgress : MonoBehaviour
{
    [SerializeField] private GameObject margret;
    [SerializeField] private RectTransform path;
    [SerializeField] private Transform startPosition;
    [SerializeField] private Slider slider;

    public void SetValue(float value)
    {
        slider.value = value;
    }
}
