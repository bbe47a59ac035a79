/*
 * Base for config assets: a lowercase ID taken from the asset name, plus a localized display name
 * and description.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Collections;

public abstract class BaseConfig : ScriptableObject
{
    public string ID { get; private set; }
    public string Name
    {
        get
        {
            var name = ScriptLocalization.Get(locaID);
            // Falls back to the Unity object name when the localization key gives no text.
            if (string.IsNullOrEmpty(name))
                return base.name;
            return name;
        }
    }
    [SerializeField]
    private string locaID;

    [ReadOnly]
    public string internalID;

    public string GetDescription()
    {
        return ScriptLocalization.Get(locaID + "_Description");
    }

    private void OnEnable()
    {
        ID = name.ToLower();
    }

    void OnValidate()
    {
        ID = name.ToLower();
        internalID = ID;
    }
}
