// Stand-in for NGUI's UISprite: a widget showing an atlas sprite by name, with a fill amount (0..1) for filled sprites.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
