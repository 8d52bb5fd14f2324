using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Takes a screenshot of the game view as a texture, either at once or at the end of the current
/// frame (after rendering), and hands it to the callback.
/// </summary>
public static class ScreenshotCapturer
{
    private static CaptureHost s_host;

    public static void Capture(Action<Texture2D> onCaptured, bool atEndOfFrame)
    {
        if (!atEndOfFrame)
        {
            onCaptured(ScreenCapture.CaptureScreenshotAsTexture());
            return;
        }
        if (s_host == null)
        {
            var hostObject = new GameObject("ScreenshotCapturer");
            hostObject.hideFlags = HideFlags.HideAndDontSave;
            s_host = hostObject.AddComponent<CaptureHost>();
        }
        s_host.StartCoroutine(CaptureAtEndOfFrame(onCaptured));
    }

    private static IEnumerator CaptureAtEndOfFrame(Action<Texture2D> onCaptured)
    {
        yield return new WaitForEndOfFrame();
        onCaptured(ScreenCapture.CaptureScreenshotAsTexture());
    }

    /// <summary>
    /// Runs the capture coroutines.
    /// </summary>
    private class CaptureHost : MonoBehaviour
    {
    }
}
