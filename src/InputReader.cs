using System;
using UnityEngine;

/// <summary>
/// Turns the input system's actions into events for the scripts.
/// </summary>
public class InputReader : MonoBehaviour
{
    public event Action OnTestPressed;

    /// <summary>
    /// Called by the input system when the test key is pressed.
    /// </summary>
    public void OnTest()
    {
        OnTestPressed?.Invoke();
    }
}
