// Stand-in for the game's plug-ins: the ad service (AdsControl), the store (UnityEngine.Purchasing.Store),
// Firebase and Firebase Analytics, the Android notifications plug-in, the unbiased clock (UnbiasedTime) and
// the LeanTween tween library; plus the imported namespaces nothing is used from. Each service prints one line
// through Engine.Log saying what it did.
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>The ad service: always ready; a rewarded ad is watched to the end at once.</summary>
public class AdsControl
{
    internal static AdsControl instance;
    public static AdsControl Instance => instance ??= new AdsControl();

    public int indexAds;

    public bool IsReady() => true;

    public void showAdsthuong() => Engine.Say("ads: interstitial ad shown");

    public void showAdsRewarded(Action onRewarded, int type)
    {
        Engine.Say($"ads: rewarded ad (type {type}) watched, reward given");
        onRewarded?.Invoke();
    }
}

/// <summary>The clock asset: reads the engine clock.</summary>
public class UnbiasedTime
{
    static readonly UnbiasedTime instance = new UnbiasedTime();
    public static UnbiasedTime Instance => instance;
    public DateTime Now() => Engine.Now;
}

public enum LeanTweenType { notUsed, linear, easeInQuad, easeOutQuad }

/// <summary>A running tween.</summary>
public class LTDescr
{
    internal GameObject target;
    internal float duration, passed;
    internal Action<float> apply;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // One frame: applies the eased progress; at the end calls the completion action. True when finished
    // (or when its object was destroyed, which cancels it).
    internal bool Tick(float dt)
    {
        if (target is null || target.destroyed) return true;
        passed += dt;
        float t = duration <= 0 ? 1 : Math.Min(1f, passed / duration);
        float k = ease == LeanTweenType.easeInQuad ? t * t : ease == LeanTweenType.easeOutQuad ? t * (2 - t) : t;
        try
        {
            apply(k);
            if (t >= 1) onComplete?.Invoke();
        }
        catch (Exception e) { Engine.Report(e, this, "tween"); return true; }
        return t >= 1;
    }
}

/// <summary>Tweens run on the engine's frame loop, after coroutines and Invoke timers.</summary>
public static class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.position;
        return Add(gameObject, time, k => gameObject.transform.position = Vector3.LerpUnclamped(from, to, k));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, k => callOnUpdate(from + (to - from) * k));

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var d = new LTDescr { target = target, duration = time, apply = apply };
        Engine.tweens.Add(d);
        return d;
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>The store behind the project's IapControl: unpaid unless a test sets Pays.</summary>
    public static class Store
    {
        public static bool Pays;

        public static bool Purchase(string productId)
        {
            Engine.Say(Pays ? $"store: {productId} paid" : $"store: {productId} refused, unpaid");
            return Pays;
        }
    }
}

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp app = new FirebaseApp();
        public static FirebaseApp DefaultInstance => app;
        /// <summary>Nothing is missing here: completes with Available.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        internal readonly string name, value;
        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Engine.Say($"analytics: event {name}");

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Engine.Say($"analytics: event {name} {{{string.Join(", ", parameters.Select(p => p.name + "=" + p.value))}}}");

        public static void SetUserProperty(string name, string property) => Engine.Say($"analytics: user property {name} = {property}");
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Message }

    public static class NotificationManager
    {
        internal static int lastId;

        /// <summary>Schedules a notification after delay; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            int id = ++lastId;
            Engine.Say($"notification #{id} scheduled in {delay} (at {Engine.Now.Add(delay):yyyy-MM-dd HH:mm:ss}): {title}: {message}");
            return id;
        }

        public static void Cancel(int id) => Engine.Say($"notification #{id} cancelled");
    }
}

// Imported by the scripts, nothing used from them.
namespace UnityEngine.Rendering { internal static class Unused { } }
namespace UnityEngine.Serialization { internal static class Unused { } }
namespace DG.Tweening { internal static class Unused { } }
namespace Spine.Unity { internal static class Unused { } }
