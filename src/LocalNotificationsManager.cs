using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationsManager : MonoBehaviour
{
    //my variables
    public static LocalNotificationsManager Instance { get; private set; }
    private List<Notification> scheduledNotifications = new List<Notification>();

    //messages
    public delegate void NotificationScheduler();

    //events
    public event NotificationScheduler OnRequestNotification;

    public void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject); // forbid two instances
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        RequestUserPermission();
        ClearAllNotifications();
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            ClearAllNotifications();
        }
        else
        {
            scheduledNotifications.Clear();
            OnRequestNotification?.Invoke();
            ScheduleAllNotifications();
        }
    }

    /// <summary>
    /// Add a notification to the list of scheduled notifications.
    /// </summary>
    /// <param name="notification">The notification to schedule</param>
    public void AddScheduledNotification(Notification notification)
    {
        scheduledNotifications.Add(notification);
    }

    [Serializable]
    public struct Notification
    {
        public string title;
        public string content;
        [NonSerialized]
        public System.TimeSpan delay;
    }

    private void RequestUserPermission()
    {
#if UNITY_IOS
    RequestIosUserPermission();
#elif PLATFORM_ANDROID
    RequestAndroidUserPermission();
#endif
    }

    private void RequestIosUserPermission()
    {
    }

    private void RequestAndroidUserPermission()
    {
        Unity.Notifications.Android.AndroidNotificationCenter.RequestPermission();
    }

    private void ClearAllNotifications()
    {
#if UNITY_IOS
    ClearAllIosNotifications();
#elif UNITY_ANDROID
        ClearAllAndroidNotification();
#endif
    }

    private void ClearAllIosNotifications()
    {
    }

    private void ClearAllAndroidNotification()
    {
        Unity.Notifications.Android.AndroidNotificationCenter.CancelAllNotifications();
    }

    private void ScheduleAllNotifications()
    {
        foreach (Notification notification in scheduledNotifications)
        {
            ScheduleNotification(notification);
        }
    }

    private void ScheduleNotification(Notification notification)
    {
#if UNITY_IOS
    ScheduleIosNotification (notification);
#elif UNITY_ANDROID
        ScheduleAndroidNotification(notification);
#endif
    }

    private void ScheduleIosNotification(Notification notification)
    {
    }

    private void ScheduleAndroidNotification(Notification notification)
    {
        Unity.Notifications.Android.AndroidNotificationCenter.SendNotification(new Unity.Notifications.Android.AndroidNotification { Title = notification.title, Text = notification.content, FireTime = DateTime.Now + notification.delay });
    }
}
