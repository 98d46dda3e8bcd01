// Stand-in for TheNextFlow's native Android plug-in (TheNextFlow.UnityPlugins). There is no Android
// device here: a dialog is printed and answered with its accept button unless a test or the player
// chose the other, and a permission request is answered as set (granted unless told otherwise).
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class AndroidPermission
    {
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }

    public enum PermissionAnswer { Grant, DenyOnce, DenyForever }

    public static class NativeActivity
    {
        public static event Action<string> OnPermissionGranted, OnPermissionDeniedOnce, OnPermissionDeniedForever;
        /// <summary>The answer to the next request; a single denial is used once.</summary>
        public static PermissionAnswer nextAnswer = PermissionAnswer.Grant;
        static bool granted, deniedForever;

        public static bool IsPermitted(string permission) => granted;

        public static void RequestPremission(string permission)
        {
            var answer = deniedForever ? PermissionAnswer.DenyForever : nextAnswer;
            if (nextAnswer == PermissionAnswer.DenyOnce) nextAnswer = PermissionAnswer.Grant;
            Host.Print("Permission " + permission + ": " + answer);
            if (answer == PermissionAnswer.Grant) { granted = true; OnPermissionGranted?.Invoke(permission); }
            else if (answer == PermissionAnswer.DenyOnce) OnPermissionDeniedOnce?.Invoke(permission);
            else { deniedForever = true; OnPermissionDeniedForever?.Invoke(permission); }
        }
    }

    public static class MobileNativePopups
    {
        public static bool accept = true;

        public static void OpenAlertDialog(string title, string message, string accept, string decline, Action onAccept, Action onDecline)
        {
            Host.Print("Dialog: " + title + " | " + message + " [" + accept + "] [" + decline + "] -> " + (MobileNativePopups.accept ? accept : decline));
            (MobileNativePopups.accept ? onAccept : onDecline)();
        }
    }
}
