/*
 * Toggles sign-in to Google Play Games Services from one button whose label and first child show
 * the current state. SetButtonState records a state given from outside. A click either starts
 * sign-in through the initializer or signs out at once, records the sign-out in PlayerPrefs and
 * fires the logged-out event.
 */
using I2.Loc;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class LoginLogoutServices : MonoBehaviour
{
    [SerializeField]
    Button LogoutServiceButton = null;
    [SerializeField]
    TMPro.TextMeshProUGUI ButtonText = null;

    bool isLoggedIn = false;

    void Awake()
    {
        LogoutServiceButton.onClick.AddListener(ToggleGameServices);
    }

    public void SetButtonState(bool state)
    {
        // Only the button changes here; no event is fired.
        isLoggedIn = state;
        SetButtonText();
    }
    void ToggleGameServices()
    {
        if (isLoggedIn)
            Logout();
        else
            Login();
    }

    void Login()
    {
        // Login does not set isLoggedIn; the state changes only when SetButtonState is called.
        MonoSingleton<Initializer>.Instance.InitGameServices(true);
    }

    void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
        MonoSingleton<EventManager>.Instance.FireGameServiceLoggedIn(false);
        PlayerPrefs.SetInt("GPGSloggedout", 1);
        isLoggedIn = false;
        SetButtonText();
    }

    private void SetButtonText()
    {
        var text = string.Empty;
        // Hidden first, so the first child is visible only while logged in.
        transform.GetChild(0).gameObject.SetActive(false);
        if (isLoggedIn)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            text = "Logout GPGS";
        }
        else
        {
            text = "Login GPGS";
        }
        ButtonText.text = text;
    }
}
