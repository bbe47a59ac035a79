/*
 * Makes the Button on this GameObject open the Spil SDK's privacy policy settings when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenPrivacyPolicySettings : MonoBehaviour
{
    void Start()
    {
        Button settingsButton = gameObject.GetComponent<Button>();
        settingsButton.onClick.AddListener(OpenSettings);

    }
    static void OpenSettings()
	{
		SpilGames.Unity.Spil.Instance.ShowPrivacyPolicySettings();
	}
}
