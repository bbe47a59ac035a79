// Stand-in for the Spil Games SDK (SpilGames.Unity: ads, analytics, game state, remote config and
// privacy). Initialize reports the privacy policy accepted, then user data available; the private
// game state is a file under persistentDataPath; a rewarded video is reported available when asked
// for, and playing it reports started, sends the app to the background while it plays, as on a phone,
// then reports finished with reason "close". The environment variable
// SPIL_STANDIN_NEXT_AD ("dismiss" or "not available") makes the next answer that one instead.
// Track* calls are logged; GetConfigValue reads Resources/GameConfig.json; the user and device IDs
// are made once and kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SpilGames.Unity.Base.SDK;
using UnityEngine;

namespace SpilGames.Unity.Base.SDK
{
    public enum enumAdType { RewardVideo, Interstitial, MoreApps }

    public class SpilAdFinishedResponse
    {
        public string type, network, reason;
    }
}

namespace SpilGames.Unity.Helpers
{
    public static class MiniJsonExtensions
    {
        public static Dictionary<string, object> HashtableFromJson(string json)
        {
            return JObject.Parse(json).Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value);
        }
    }
}

namespace SpilGames.Unity
{
    public class SpilSdk
    {
        public event Action<bool> OnPrivacyPolicyStatus;
        public event Action OnUserDataAvailable;
        public event Action<enumAdType> OnAdAvailable;
        public event Action<enumAdType> OnAdNotAvailable;
        public event Action OnAdStarted;
        public event Action<SpilAdFinishedResponse> OnAdFinished;
        public event Action<string> OnIAPValid;
        public event Action<string> OnIAPInvalid;

        string nextAd = Environment.GetEnvironmentVariable("SPIL_STANDIN_NEXT_AD");

        string TakeNextAd(string answer)
        {
            if (nextAd != answer) return null;
            nextAd = null;
            return answer;
        }

        static string StateFile { get { return Path.Combine(Application.persistentDataPath, "spil_gamestate.json"); } }

        internal IEnumerator Start()
        {
            yield return null;
            OnPrivacyPolicyStatus?.Invoke(true);
            yield return null;
            OnUserDataAvailable?.Invoke();
        }

        public void RequestRewardVideo() { Spil.MonoInstance.StartCoroutine(AnswerRequest()); }

        IEnumerator AnswerRequest()
        {
            yield return null;
            if (TakeNextAd("not available") != null) OnAdNotAvailable?.Invoke(enumAdType.RewardVideo);
            else OnAdAvailable?.Invoke(enumAdType.RewardVideo);
        }

        public void PlayVideo() { Spil.MonoInstance.StartCoroutine(Play()); }

        IEnumerator Play()
        {
            OnAdStarted?.Invoke();
            Engine.Covered(true);
            yield return new WaitForSeconds(1f);
            Engine.Covered(false);
            OnAdFinished?.Invoke(new SpilAdFinishedResponse { type = "rewardVideo", network = "stand-in", reason = TakeNextAd("dismiss") ?? "close" });
        }

        public string GetPrivateGameState() { return File.Exists(StateFile) ? File.ReadAllText(StateFile) : null; }
        public void SetPrivateGameState(string json) { File.WriteAllText(StateFile, json); }

        public string GetConfigValue(string key)
        {
            var token = JObject.Parse(File.ReadAllText(Path.Combine(Resources.Folder, "GameConfig.json")))[key];
            return token == null ? null : token.Type == JTokenType.String ? (string)token : token.ToString();
        }

        static string Id(string kind)
        {
            var file = Path.Combine(Application.persistentDataPath, "spil_" + kind + "_id.txt");
            if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(file);
        }

        public string GetSpilUserId() { return Id("user"); }
        public string GetDeviceId() { return Id("device"); }
        public void ShowPrivacyPolicySettings() { Debug.Log("spil: privacy policy settings opened"); }
        public void TrackLevelUpEvent(string level, string objectId, string skillId = null, string sourceId = null, string sourceUniqueId = null, string achievement = null, Dictionary<string, object> custom = null) { Debug.Log("spil: track level up " + level); }
        public void TrackUpgradeEvent(string upgradeId, string level, string reason = null, int iteration = 0, string achievement = null, Dictionary<string, object> custom = null) { Debug.Log("spil: track upgrade " + upgradeId + " " + level); }
        public void TrackTutorialCompleteEvent() { Debug.Log("spil: track tutorial complete"); }
        public void TrackIAPPurchasedEvent(string skuId, string transactionId) { Debug.Log("spil: track purchase " + skuId); }
    }

    public class Spil : MonoBehaviour
    {
        static Spil mono;
        public static SpilSdk Instance { get; } = new SpilSdk();

        public static Spil MonoInstance
        {
            get
            {
                if (mono == null) mono = new GameObject("Spil").AddComponent<Spil>();
                return mono;
            }
        }

        public void Initialize() { StartCoroutine(Instance.Start()); }
    }
}
