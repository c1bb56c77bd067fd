/*
 * Pause popup with three buttons. Give up and return-to-menu both open the GamingUI window and
 * differ only in the message they log. The return button closes this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : QUIPanel {

    private Button GiveUpButton;
    private Button ReturnMainUIButton;
    private Button ReturnButton;

    public override void Init()
    {
        GiveUpButton = this.GetGo<Button>("GiveUpButton");
        ReturnMainUIButton = this.GetGo<Button>("ReturnMainUIButton");
        ReturnButton = this.GetGo<Button>("ReturnButton");

        this.AddEventOnBtn(GiveUpButton, OnClickGiveUpButton);
        this.AddEventOnBtn(ReturnMainUIButton, OnClickReturnMainUIButton);
        this.AddEventOnBtn(ReturnButton, OnClickReturnButton);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {
        
    }

    private void OnClickGiveUpButton()
    {
        // Switching to the GamingUI window is all this handler does, besides the log line.
        QUISingleton.Instance.OpenPanel<GamingUI>(ePanelType.Window);
        Debug.Log("放弃游戏");
    }

    private void OnClickReturnMainUIButton()
    {
        QUISingleton.Instance.OpenPanel<GamingUI>(ePanelType.Window);
        Debug.Log("保存并返回主菜单");
    }

    private void OnClickReturnButton()
    {
        // Closes only this popup, so play resumes under it.
        QUISingleton.Instance.ClosePopupPanel(true);
    }
}
