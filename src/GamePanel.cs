using UnityEngine;

/// <summary>
/// The game screen of one picture, opened with its id: it shows the picture as its saved progress stands
/// and puts it among the saved works. QuitBtnClick goes back to the gallery.
/// </summary>
public class GamePanel : PanelLogic
{
    private string imageID;
    private bool added;

    public GamePanel() : base("GamePanel")
    {
    }

    protected override void OnInit()
    {
        BindButton("QuitBtn", QuitBtnClick);
    }

    protected override void OnOpen(object[] showParams)
    {
        imageID = (string)showParams[0];
        // Added at the end, so the saved list's recycle callbacks still index it as it was.
        added = !Player.main.ownedImage.Contains(imageID);
        if (added)
        {
            Player.main.ownedImage.Add(imageID);
        }
        var loader = new MainPanel.ImageLoader(imageID);
        loader.SetImage(gameObject.FindChild("GameImage"));
        while (!loader.Load())
        {
        }
        GiftControl.Instance.GiftIconHide();
    }

    public void QuitBtnClick()
    {
        HideSelf();
        UIManager.GetPanelScript<MainPanel>().Show(imageID, added);
    }
}
