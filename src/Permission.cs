/*
 * Asks for external storage write permission before sharing the game, and shares whether or not
 * the permission is granted. OpenPermissionPopup shows a native dialog when the permission is
 * missing. The dialog's accept button requests the permission, and its other button shares at
 * once. The native activity's grant and permanent-deny events then share, while a one-time denial
 * shows the dialog again. ReplaceAt is a separate string helper.
 */
using UnityEngine;
using TheNextFlow.UnityPlugins;

public class Permission : MonoBehaviour
{
    public static Permission Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        // Handlers are added in Start and removed in OnDestroy, so a reloaded scene answers once.
        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce += OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
    }

    private void OnDestroy()
    {
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce -= OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }

    public void OpenPermissionPopup()
    {
        // When the permission is already granted, the dialog is skipped and sharing starts
        // directly.
        if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            MobileNativePopups.OpenAlertDialog(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.access_permission)),
                                               Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.needs_read_write)),
                                               Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.accept)),
                                               Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share_anyway)),
                                                    () => AskWritePermission(),
                                                    () => Share());
        }
        else
        {
            Share();
        }
    }

    public void AskWritePermission()
    {
        if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            // The result arrives later through one of the three native activity events registered
            // in Start.
            NativeActivity.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
        else
        {
            Share();
        }
    }

    private void OnPermissionGranted(string permission) { Share(); }

    private void OnPermissionDeniedOnce(string permission)
    {
        // Shows the explanation dialog again, so the user can accept once more or share without
        // the permission.
        OpenPermissionPopup();
    }

    /// <summary>
    /// A permanent denial still shares, without storage access.
    /// </summary>
    private void OnPermissionDeniedForever(string permission) { Share(); }

    public string ReplaceAt(string str, int index, int length, string replace)
    {
        // Removes at most the characters left after index, then inserts the replacement. For
        // example, ReplaceAt("abcdef", 2, 10, "X") removes min(10, 4) = 4 characters to give "ab",
        // then returns "abX".
        return str.Remove(index, Mathf.Min(length, str.Length - index)).Insert(index, replace);
    }

    public void Share()
    {
        SocialService.Instance.Share(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)),
                                     Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)));

    }
}
