using System.Collections.Generic;
using DamageNumbersPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene from the scripts in src/, wired as the Unity scene wires them. Staff
/// stand on the left, the combat zone and the final boss zone in front of them, the power fields in
/// the bottom row, the robots' home spots at the top; the end boss comes from the right.
/// </summary>
public static class GameScene
{
    static readonly Color white = new Color(1, 1, 1), grey = new Color(0.5f, 0.5f, 0.5f);

    public static void Build()
    {
        Scene.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();

        var money = Obj("Money", -8, 4.5f);
        money.AddComponent<TMP_Text>().text = "0";
        money.AddComponent<RessourceDisplay>().Set("ressourceText", money.GetComponent<TMP_Text>());
        new GameObject("ResourceManager").AddComponent<ResourceManager>();
        new GameObject("HighScoreTrackerManager").AddComponent<HighScoreTrackerManager>();
        new GameObject("DragDropManager").AddComponent<DragDropManager>();

        var pause = Obj("Pause menu", 0, 0, null, false);
        Look(pause, "pause menu", grey);
        var button = Obj("button", 0, -1, pause.transform);
        button.AddComponent<RectTransform>().sizeDelta = new Vector2(3, 1);
        var buttonImage = button.AddComponent<Image>();
        buttonImage.sprite = new Sprite { name = "button" };
        button.AddComponent<HoverEffect>().Set("noHighlight", buttonImage.sprite)
            .Set("highlight", new Sprite { name = "button highlighted" }).Set("uiHover", buttonImage);
        var reader = new GameObject("InputReader").AddComponent<InputReader>();
        new GameObject("Test").AddComponent<Test>().Set("inputReader", reader).Set("pauseMenuScreen", pause);

        var gameOver = ResultScreen("Game over screen");
        var staff = new List<Angestellter>();
        var staffStats = MakeStats(1, 20, 0.5f);
        for (int i = 0; i < 3; i++)
        {
            var angestellter = Obj("Angestellter " + (i + 1), -9, 3 - 3 * i);
            Look(angestellter, "angestellter", white);
            angestellter.AddComponent<BoxCollider2D>();
            staff.Add(angestellter.AddComponent<Angestellter>().Set("statsController", Controller(angestellter, staffStats))
                .Set("statsDisplay", StatsPanel(angestellter)));
        }
        new GameObject("GameManager").AddComponent<GameManager>().Set("angestellte", staff);

        var combatZone = Obj("Combat zone", -6, 0);
        combatZone.AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        combatZone.AddComponent<CombatZone>();

        var path = Obj("Path progress", 0, 4.5f);
        var pathProgress = path.AddComponent<PathProgress>().Set("slider", path.AddComponent<Slider>());
        var bossLife = Obj("Endboss life", 0, 4.5f, null, false);
        bossLife.AddComponent<TMP_Text>();
        var bossZone = Obj("Final boss zone", -4, 0);
        bossZone.AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
        bossZone.AddComponent<FinalBossZone>().Set("pathDisplay", path).Set("endbossLife", bossLife)
            .Set("winningScrren", ResultScreen("Winning screen"));

        var boss = Obj("Endboss", 40, 0);
        Look(boss, "endboss", white);
        boss.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        boss.AddComponent<Endboss>().Set("statsController", Controller(boss, MakeStats(2, 40, 1)))
            .Set("lifeDisplay", bossLife.AddComponent<EndbosslifeDisplay>().Set("text", bossLife.GetComponent<TMP_Text>()))
            .Set("spawnPosition", boss.transform).Set("numberPrefab", Number(boss, "printed"))
            .Set("gameOverScreen", gameOver);

        var movedObjects = new List<GameObject> { boss };
        var tiles = new GameObject[3];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = Obj("Background " + (i + 1), 10 * i, 0);
            Look(tiles[i], "background", white).size = new Vector2(10, 10);
            movedObjects.Add(tiles[i]);
        }
        new GameObject("BackgroundManager").AddComponent<BackgroundManager>().backgrounds = tiles;
        // The boss meets the final boss zone once its edge reaches the zone's: 40 - (-4 + 0.5 + 1).
        new GameObject("MoveManager").AddComponent<MoveManager>().Set("objects", movedObjects)
            .Set("speed", 1f).Set("pathProgress", pathProgress).Set("pathLength", 42.5f);

        var fields = new[] { PowerType.Mover, PowerType.Money, PowerType.LevelBoost, PowerType.Life, PowerType.DamageBoost, PowerType.Barricade };
        int[] prizes = { 0, 0, 0, 3, 5, 2 };
        for (int i = 0; i < fields.Length; i++)
        {
            var field = Obj(fields[i] + " field", -2 + 2 * i, -4);
            Look(field, fields[i].ToString(), grey);
            field.AddComponent<BoxCollider2D>();
            field.AddComponent<PowerField>().Set("powerType", fields[i]).Set("prize", prizes[i]).Set("prizeStep", prizes[i]);
        }

        var barricade = Scene.Prefab("Barricade");
        Look(barricade, "barricade", white);
        barricade.AddComponent<BoxCollider2D>();
        barricade.AddComponent<Barricade>();
        var barricadeSpawn = Obj("Barricade spawn", -3, 0);
        var robotStats = MakeStats(1, 10, 1);
        for (int i = 0; i < 2; i++)
        {
            var home = Obj("Home " + (i + 1), 2 * i, 3).AddComponent<PositionSetter>();
            var robot = Obj("Robot " + (i + 1), 2 * i, 3);
            var bar = Obj("bar", 0, -0.7f, robot.transform, false);
            bar.AddComponent<CooldownBarDisplay>().Set("slider", bar.AddComponent<Slider>()).Set("image", bar.AddComponent<Image>())
                .Set("resetingColor", grey).Set("lifeColor", new Color(1, 0, 0)).Set("moneyColor", new Color(1, 1, 0))
                .Set("boostColor", new Color(0, 0, 1));
            var health = Obj("health", 0.4f, 0.4f, robot.transform, false);
            Look(health, "heart", white);
            robot.AddComponent<Roboter>().Set("name", robot.name).Set("barDisplay", bar.GetComponent<CooldownBarDisplay>())
                .Set("boxCollider2D", robot.AddComponent<BoxCollider2D>()).Set("positionSetter", home)
                .Set("baricade", barricade).Set("baricadeSpawnPosition", barricadeSpawn.transform)
                .Set("numberPrefab", Number(robot, "damage")).Set("moneyNumbersPrefab", Number(robot, "money"))
                .Set("statsDisplay", StatsPanel(robot)).Set("statsController", Controller(robot, robotStats))
                .Set("healthSprite", health).Set("spriteRendererBaseMesh", Look(robot, "robot", white))
                .Set("baseColorBaseMesh", white).Set("resetingColorBaseMesg", grey)
                .Set("gameOverScreen", gameOver).Set("audioScource", robot.AddComponent<AudioSource>());
        }

        // The first frame wakes the loaded scene.
        Scene.Step(Program.Frame);
    }

    static GameObject Obj(string name, float x, float y, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(parent == null ? name : parent.gameObject.name + " " + name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = (parent == null ? new Vector3(0, 0) : parent.position) + new Vector3(x, y);
        gameObject.SetActive(active);
        return gameObject;
    }

    // Missing art: a blank placeholder sprite under the art's name.
    static SpriteRenderer Look(GameObject gameObject, string art, Color color)
    {
        var renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = art };
        renderer.color = color;
        return renderer;
    }

    static TMP_Text Text(string name, float x, float y, Transform parent)
    {
        return Obj(name, x, y, parent).AddComponent<TMP_Text>();
    }

    // As the asset menu makes it: Stats/Stat.
    static Stats MakeStats(int level, int health, float attackSpeed)
    {
        var stats = ScriptableObject.CreateInstance<Stats>();
        stats.level = level;
        stats.health = health;
        stats.attackSpeed = attackSpeed;
        return stats;
    }

    static StatsController Controller(GameObject owner, Stats stats)
    {
        return owner.AddComponent<StatsController>().Set("stats", stats);
    }

    static StatsDisplay StatsPanel(GameObject owner)
    {
        var panel = Obj("stats", 0, 1.2f, owner.transform);
        return panel.AddComponent<StatsDisplay>().Set("levelDisplay", Text("level", 0, 0, panel.transform))
            .Set("multiplierDisplay", Text("multiplier", 0.8f, 0, panel.transform));
    }

    static DamageNumber Number(GameObject owner, string name)
    {
        return Obj(name + " number", 0, 0.8f, owner.transform).AddComponent<DamageNumber>();
    }

    static ResultScreen ResultScreen(string name)
    {
        var screen = Obj(name, 0, 0, null, false);
        Look(screen, name, grey);
        return screen.AddComponent<ResultScreen>().Set("killedRobotsDisplay", Text("killed robots", 0, 1, screen.transform))
            .Set("dokumentsPrintedDisplay", Text("printed documents", 0, 0, screen.transform))
            .Set("score", Text("score", 0, -1, screen.transform)).Set("spinWheel", screen.AddComponent<AudioSource>());
    }
}
