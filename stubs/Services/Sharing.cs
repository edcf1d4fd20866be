// Stand-ins for the device's share sheet (NativeShare: records and prints what it is given to share), its
// notification service (Unity.Notifications.Android: asks permission, keeps and prints the scheduled
// notifications, clears them) and the video capture plug-in's status type (RockVR.Video).
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    public static List<(string subject, string text, List<string> files)> shared { get; private set; } = new List<(string, string, List<string>)>();

    private string subject = "";
    private string text = "";
    private List<string> files = new List<string>();

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    /// <summary>
    /// The mime argument is ignored in this stub, while the NativeShare plug-in hands it to the
    /// share sheet along with the file.
    /// </summary>
    public NativeShare AddFile(string filePath, string mime = null)
    {
        files.Add(filePath);
        return this;
    }

    public void Share()
    {
        shared.Add((subject, text, files));
        Debug.Log(string.Format("Share: subject \"{0}\", text \"{1}\", files {2}", subject, text, string.Join(", ", files)));
    }
}

namespace Unity.Notifications.Android
{
    public class AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        public static bool PermissionGranted { get; private set; }

        public static List<AndroidNotification> Scheduled { get; private set; } = new List<AndroidNotification>();

        public static void RequestPermission() => PermissionGranted = true;

        public static void SendNotification(AndroidNotification notification)
        {
            Scheduled.Add(notification);
            Debug.Log(string.Format("Notification at {0:u}: {1} - {2}", notification.FireTime, notification.Title, notification.Text));
        }

        public static void CancelAllNotifications() => Scheduled.Clear();
    }
}

namespace RockVR.Video
{
    public class VideoCaptureCtrlBase
    {
        public enum StatusType
        {
            NotStarted,
            Started,
            Paused,
            Stopped,
            Finished,
        }
    }
}
