/*
 * Button that cycles the localization language through every available language, announcing each
 * change and showing the name.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguageButton : MonoBehaviour
{
    List<string> languages;
    private int currentIndex;
    private TextMeshProUGUI buttonText;

    void Start()
    {
        buttonText = GetComponentInChildren<TextMeshProUGUI>();
        languages = LocalizationManager.GetAllLanguages();
        currentIndex = languages.FindIndex(item => item == LocalizationManager.CurrentLanguage);
        UpdateButtonText();
    }

    public void ChangeLanguage()
    {
        // Wraps past the last language to the first: with three languages the index runs 0, 1, 2,
        // 0.
        currentIndex++;
        if (currentIndex == languages.Count)
            currentIndex = 0;

        print("set language: " + languages[currentIndex]);
        LocalizationManager.CurrentLanguage = languages[currentIndex];
        // Listeners hear of the change through the EventManager after the language is set.
        MonoSingleton<EventManager>.Instance.FireLanguageChange(languages[currentIndex]);

        UpdateButtonText();
    }

    void UpdateButtonText()
    {
        buttonText.text = languages[currentIndex];
    }
}
