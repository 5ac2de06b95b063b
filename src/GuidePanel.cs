/// <summary>
/// Shown on the first start over the gallery; Close hides it.
/// </summary>
public class GuidePanel : PanelLogic
{
    public GuidePanel() : base("GuidePanel")
    {
    }

    protected override void OnInit()
    {
        BindButton("Close", HideSelf);
    }
}
