/*
 * Adds a next-day reminder whenever the notifications manager asks for notifications, quoting the
 * sentence of a level a fixed number of levels ahead of the player. Subscription happens in Start,
 * so the manager instance must already exist by then.
 */
using System;
using UnityEngine;

public class LocalNotificationsScheduler : MonoBehaviour
{
    [Header("Next day")]
    [SerializeField]
    private string nextDayTitle;

    [SerializeField]
    [Multiline]
    private string nextDayBodyFormat;

    [SerializeField]
    private int nextDaySentenceMinLevelInterval = 15;

    public void Start()
    {
        LocalNotificationsManager.Instance.OnRequestNotification += Instance_OnRequestNotification;
    }

    public void OnDestroy()
    {
        LocalNotificationsManager.Instance.OnRequestNotification -= Instance_OnRequestNotification;
    }

    private void Instance_OnRequestNotification()
    {
        var nextDaySentence = GetNextDaySentence();
        // Nothing is scheduled when that level does not exist or has no sentence.
        if (string.IsNullOrWhiteSpace(nextDaySentence))
        {
            return;
        }

        var notification = new LocalNotificationsManager.Notification
        {
            content = string.Format(nextDayBodyFormat, nextDaySentence),
            delay = TimeSpan.FromHours(24),
            title = nextDayTitle
        };

        LocalNotificationsManager.Instance.AddScheduledNotification(notification);
    }

    private string GetNextDaySentence()
    {
        // For example, current level 40 with the default interval 15 gives level 55, which is used
        // only if the setting holds more than 55 levels.
        var levelDataSetForNextDay = Entry.Instance.playerDataObject.Data.CurrentLevel + nextDaySentenceMinLevelInterval;
        var levelsSetting = Entry.Instance.levelsSetting;
        if (levelsSetting.Count > levelDataSetForNextDay)
        {
            var levelDataForNextDay = levelsSetting.GetLevel(levelDataSetForNextDay);
            return levelDataForNextDay.sentence;
        }

        return null;
    }
}
