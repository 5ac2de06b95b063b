/// <summary>
/// Shown while a picture opens; it hides itself half a second later.
/// </summary>
public class LoadingPanel : PanelLogic
{
    public LoadingPanel() : base("LoadingPanel")
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        TimerManager.AddDelayTimer("LoadingPanel", 0.5f, (args) => HideSelf());
    }
}
