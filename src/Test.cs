/*
 * Toggles the pause menu each time the input reader raises its test event. It subscribes while
 * enabled and unsubscribes when disabled, so the handler is not left attached.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField] private InputReader inputReader;

    [SerializeField] private GameObject pauseMenuScreen;

    private void OnEnable()
    {
        inputReader.OnTestPressed += Testing;
    }

    private void OnDisable()
    {
        inputReader.OnTestPressed -= Testing;
    }

    public void Testing()
    {
        bool isActive = pauseMenuScreen.active;
        pauseMenuScreen.SetActive(!isActive);
    }
}
