// Stand-in for the Android side of the local reminders: UnityEngine.AndroidJavaObject and the Java
// plugin class com.magiclab.localnotifications.LocalNotificationManager it reaches. No device is
// rebuilt: scheduled notifications are kept by id and printed; the id of the notification the app
// was opened from comes from the LAUNCH_NOTIFICATION setting (-1: none).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type> {
            ["com.magiclab.localnotifications.LocalNotificationManager"] = typeof(LocalNotificationPlugin) };
        readonly Type javaClass;

        public AndroidJavaObject(string className) { javaClass = javaClasses[className]; }

        public void CallStatic(string methodName, params object[] args) => javaClass.GetMethod(methodName).Invoke(null, args);
    }

    public static class LocalNotificationPlugin
    {
        public static Dictionary<string, string> scheduled = new Dictionary<string, string>();

        public static void ScheduleLocalNotification(string title, string message, string seconds, string id, string icon, string sound, string vibration, string showIfAppForeground)
        {
            scheduled[id] = title + ": " + message;
            Debug.Log("[notification] scheduled " + id + " in " + seconds + " s: " + scheduled[id]);
        }

        public static void cancelLocalNotification(string id)
        {
            scheduled.Remove(id);
            Debug.Log("[notification] cancelled " + id);
        }

        public static void requestNotificationId() =>
            GameObject.Find("AndroidNotificationManager").SendMessage("OnNotificationIdLoadedEvent", Environment.GetEnvironmentVariable("LAUNCH_NOTIFICATION") ?? "-1");
    }
}
