/*
 * Lets a developer type an account name in place of an SDK sign-in. StartTask shows the develop
 * panel, pre-filled with the last account loaded from PlayerPrefs, and hooks the login button.
 * OnLoginButtonClicked validates the text, saves it, stores it as Game.CSStart.m_uid and
 * dispatches LoginTaskSdkLogin.
 */
using UnityEngine;
using LitJson;
using static UI;
using TcpProto;

public class LoginTaskDevelopLogin : LoginTask
{
    private LoginController mController;

    public LoginTaskDevelopLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(true);
        mController.m_kBtnVisitorLogin.transform.parent.gameObject.SetActive(false);
        mController.developLoginButton.onClick.Add(new EventDelegate(OnLoginButtonClicked));
        mController.developAccountInput.defaultText = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_1);
        // GetString yields an empty string when the key was never saved, which leaves the field
        // blank.
        mController.developAccountInput.value = GetLastAccount();
    }

    private void OnLoginButtonClicked()
    {
        string accountName = mController.developAccountInput.value;

        // Input equal to the placeholder text is rejected in the same way as empty input.
        if (string.IsNullOrEmpty(accountName) || accountName == LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_1))
        {
            PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_2));

            return;
        }
        else
        {
            // Half-width and full-width spaces and vertical bars are rejected outright.
            if (accountName.IndexOf(' ') > -1 || accountName.IndexOf('|') > -1 || accountName.IndexOf('　') > -1 || accountName.IndexOf('｜') > -1)
            {
                PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_3));

                return;
            }
            else
            {
                // ProcessText runs only when the label has a font. It refreshes the label before
                // NGUIText.finalSize and NGUIText.fontStyle are used in the glyph check below.
                mController.developAccountInput.label.MarkAsChanged();

                if (mController.developAccountInput.label.ambigiousFont != null)
                {
                    mController.developAccountInput.label.ProcessText();
                }

                int cnt = accountName.Length;
                int i = 0;
                
                // Every character must exist in the label's true-type font with a non-zero width.
                // The first missing or zero-width glyph aborts with the same warning as a
                // forbidden character.
                for (i = 0; i < cnt; ++i)
                {
                    int charin = (int)accountName[i];
                    CharacterInfo mChar;
                    bool is_mchr = mController.developAccountInput.label.trueTypeFont.GetCharacterInfo((char)charin, out mChar, NGUIText.finalSize, NGUIText.fontStyle);
                    if (!is_mchr)
                    {
                        PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_3));

                        return;
                    }
                    else
                    {
                        if (mChar.width == 0)
                        {
                            PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.LoginTaskDevelopLogin_3));

                            return;
                        }
                    }
                }
            }
        }

        SaveLastAccount(accountName);
        Game.CSStart.m_uid = accountName;
        // Unlike the SDK login tasks, this path sets loginStep itself, because
        // LoginTaskDevelopAuth stores nothing.
        Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }

    private string GetLastAccount()
    {
        return PlayerPrefs.GetString("develop_login_account");
    }

    private void SaveLastAccount(string accountName)
    {
        PlayerPrefs.SetString("develop_login_account", accountName);
    }
}
