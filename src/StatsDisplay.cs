/*
 * Shows a level and a damage multiplier for either a Roboter or an Angestellter, refreshing both
 * texts every frame from the bound object's StatsController. When both are bound, the
 * Angestellter's values are written last and win.
 */
using UnityEngine;
using TMPro;

public class StatsDisplay : MonoBehaviour
{
    [SerializeField] private TMP_Text levelDisplay;
    [SerializeField] private TMP_Text multiplierDisplay;

    private Roboter robo;
    private Angestellter ange;

    public void SetAnge(Angestellter ange)
    {
        this.ange = ange;
    }

    public void SetRobot(Roboter robo)
    {
        this.robo = robo;
    }

    private void Update()
    {
        // With nothing bound the texts are left as they are.
        if (robo == null && ange == null)
        {
            return;
        }

        if (robo != null)
        {
            var damageModifier = robo.GetStatsController().damageModifier;
            // Modifiers at or below 0.01 show nothing; otherwise the value shows with one decimal
            // and an x, so 1.5 shows as x1.5.
            if (damageModifier <= 0.01f)
            {
                this.multiplierDisplay.text = "";
            }
            else
            {
                this.multiplierDisplay.text = $"x{damageModifier:0.0}";
            }

            SetLevelStat(robo.GetStatsController().GetLevel());
        }

        if (ange != null)
        {
            var damageModifier = ange.GetStatsController().damageModifier;
            if (damageModifier <= 0.01f)
            {
                this.multiplierDisplay.text = "";
            }
            else
            {
                this.multiplierDisplay.text = $"x{damageModifier:0.0}";
            }

            SetLevelStat(ange.GetStatsController().GetLevel());
        }
    }

    /// <summary>
    /// Same multiplier rule as Update, applied once so the text is right as soon as the panel is
    /// shown.
    /// </summary>
    public void SetMultiplierStat()
    {
        if (robo != null)
        {
            var damageModifier = robo.GetStatsController().damageModifier;
            if (damageModifier <= 0.01f)
            {
                this.multiplierDisplay.text = "";
            }
            else
            {
                this.multiplierDisplay.text = $"x{damageModifier:0.0}";
            }
        }

        if (ange != null)
        {
            var damageModifier = ange.GetStatsController().damageModifier;
            if (damageModifier <= 0.01f)
            {
                this.multiplierDisplay.text = "";
            }
            else
            {
                this.multiplierDisplay.text = $"x{damageModifier:0.0}";
            }
        }
    }

    public void SetLevelStat(int level)
    {
        // Also called from Update each frame with the bound object's level.
        levelDisplay.text = "Level: " + level;
    }
}
