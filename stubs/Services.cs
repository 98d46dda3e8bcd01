// Stand-ins for services that are not here: the native share plug-in (Services.API), the ad network
// (AdService, FeaturedAdUi) and the maker's services library (com.ralvetro.services: analytics,
// quests, push notifications). Each prints what it would do; the quest counters are kept in
// PlayerPrefs. No video is available unless the player's `video yes` or a test's own call sets
// videoAvailable.
using System;
using UnityEngine;

namespace Services.API
{
    public static class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D image) =>
            Host.Print("Share sheet: " + title + " | " + message + " | image " + image.width + "x" + image.height);
    }
}

public static class AdService
{
    public static bool IS_IN_REVIVAL;
    public static bool videoAvailable;
    public static bool IsVideoAvailable() => videoAvailable;

    /// <summary>Shows a video when one is available; it completes at once.</summary>
    public static void ShowVideo(Action<bool> onFinished)
    {
        Host.Print("Video ad: " + (videoAvailable ? "watched" : "none available"));
        onFinished(videoAvailable);
    }
}

/// <summary>No featured ad opens here.</summary>
public class FeaturedAdUi : MonoBehaviour
{
    public static bool isOpen;
    public static FeaturedAdUi self;
    public void OnClickCloseButton() => isOpen = false;
}

namespace com.ralvetro.services.Analytics
{
    public static class AnalyticsService
    {
        public static void Report(string eventName) => Host.Print("Analytics: " + eventName);
        public static void ReportCharacterPurchase(string itemId) => Host.Print("Analytics: character purchase " + itemId);
    }
}

namespace com.ralvetro.services.Quest
{
    public static class QuestService
    {
        static void Count(string key, int amount) => PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
        public static void SendStarCollectEvent(int amount) => Count("quest_stars", amount);
        public static void SendShieldCollectEvent(int amount) => Count("quest_shields", amount);
        public static void SendUnlockCharacterEvent(int amount) => Count("quest_characters", amount);
        public static void GiveQuestReward() => Host.Print("Quest: no quest server here, no reward given");
    }
}

namespace com.ralvetro.services.PushNotificationService
{
    public class PushNotification : MonoBehaviour
    {
        public static PushNotification Instance;
        public static bool isNotificationPopUpOpen;
        public void HideNotification() => isNotificationPopUpOpen = false;
    }

    public class PushNotificationHandler
    {
        public static PushNotificationHandler Instance { get; } = new PushNotificationHandler();
        public static void ResetVariables() { }
        public void SetPlayerExpertise(int score) => Host.Print("Push tag: expertise " + score);
    }
}
