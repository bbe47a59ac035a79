/*
 * Each frame, shows the cheat time scale and the player's time scale as "cheat/player".
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScale : MonoBehaviour {

    [SerializeField]
    private Text timeScaleText;

    void Update() {
        timeScaleText.text = Config.Instance.CheatTimeScale + "/" + PlayerManager.Instance.TimeScale;
    }
}
