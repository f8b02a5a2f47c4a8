public class UIHeroChatWindow : UIWindow
{
    public UISprite icoHero;
    public UILabel labChat;

    public void ShowChat(string heroId, string chatMes)
    {
        this.SetChat(heroId, chatMes);
        this.stayTime = 0.683f;
        // When the window is not closed, it reopens 0.5 s later, while the icon and text change at
        // once.
        if (this.state == State.Closed)
        {
            this.Open();
        }
        else
        {
            UIMessage.instance.StartDelayCall(0.5f, () => this.Open());
        }
    }

    public void SetChat(string heroId, string chatMes)
    {
        belratia.client.ClientHero.GetHeroTexture(heroId, this.icoHero);
        this.labChat.text = chatMes;
    }
}
