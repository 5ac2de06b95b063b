/// <summary>
/// The colouring game's control. Colouring itself is not part of these files, so its prefab pools have
/// nothing to hold yet.
/// </summary>
public class GameControl
{
    public static GameControl Instance = new GameControl();

    public void InitPrefabpool()
    {
    }
}
