using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DamageNumbersPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity host's part: builds the scene, turns typed lines into pointer and key input and
/// steps the player loop one frame after each, and prints what the screen shows.
/// </summary>
public static class Program
{
    public const float Frame = 0.02f;

    public static void Main()
    {
        GameScene.Build();
        Console.WriteLine("press X Y | move X Y | release | test | wait S | show");
        Play(Console.In, Console.Out);
    }

    public static void Play(TextReader input, TextWriter output)
    {
        for (string line; (line = input.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "press":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    Input.SetMouseButton(true);
                    break;
                case "move":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "release":
                    Input.SetMouseButton(false);
                    break;
                case "test":
                    UnityEngine.Object.FindObjectsByType<InputReader>(FindObjectsSortMode.None)[0].OnTest();
                    break;
                case "wait":
                    for (int frame = (int)Math.Round(float.Parse(words[1]) / Frame); frame > 0; frame--) Scene.Step(Frame);
                    break;
                case "show":
                    Show(output);
                    break;
                case null:
                    break;
                default:
                    output.WriteLine("unknown: " + line);
                    break;
            }
            Scene.Step(Frame);
        }
    }

    /// <summary>
    /// Each active object that shows something: its name, x and y, and what it shows.
    /// </summary>
    public static void Show(TextWriter output)
    {
        foreach (var gameObject in Scene.Objects.Where(o => o.activeInHierarchy))
        {
            var shown = string.Join("  ", Shown(gameObject));
            if (shown.Length > 0) output.WriteLine($"{gameObject.name,-32}{gameObject.transform.position.x,7:0.00}{gameObject.transform.position.y,7:0.00}  {shown}");
        }
    }

    static IEnumerable<string> Shown(GameObject gameObject)
    {
        if (gameObject.TryGetComponent(out SpriteRenderer renderer)) yield return $"{renderer.sprite.name} {renderer.color}";
        if (gameObject.TryGetComponent(out Image image)) yield return $"{image.sprite?.name} {image.color}".Trim();
        if (gameObject.TryGetComponent(out Slider slider)) yield return $"{slider.value:0.00}";
        if (gameObject.TryGetComponent(out TMP_Text text)) yield return $"\"{text.text}\"";
        if (gameObject.TryGetComponent(out DamageNumber number) && number.number != 0) yield return $"+{number.number}";
    }
}
