/// <summary>
/// Power kinds with explicit integer values from zero to eight.
/// </summary>
public enum PowerType
{
    StandBy =0,
    Money =1,
    Mover = 2,
    Combat = 3,
    Reseting = 4,
    LevelBoost = 5,
    Life = 6,
    DamageBoost=7,
    Barricade=8
}
