/// <summary>
/// The fight arena scenes (the scene's name is the value's name).
/// </summary>
public enum FightEnviromentScene
{
    Arena1
}
