/// <summary>
/// Scene controller that creates the prompt UI root and sets a default reconnect handler on awake,
/// then starts a newbie guide on the UI camera and updates it every frame.
/// </summary>
public class CaravanController : SceneController
{
    private NewbieGuide mNewbieGuide;

    protected override void OnAwake()
    {
        UI.CreatePromptUIRoot();
        Game.CSStart.m_csPlayer.SetDefaultReconnectHandler(null);
    }

    protected override void OnStart()
    {
        mNewbieGuide = new NewbieGuide(GameUI.UICamera, UI.PromptUI.gameObject);
        mNewbieGuide.Start();
    }

    protected override void OnUpdate()
    {
        mNewbieGuide.Update();
    }

    protected override void OnQuit()
    {
        
    }
}
