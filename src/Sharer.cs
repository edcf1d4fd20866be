/*
 * Captures a picture of the current level through a dedicated camera, saves it as a PNG under the
 * persistent data path and opens the native share sheet with it. A flag blocks new requests until
 * the share call has been made and one more frame has passed.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Sharer : MonoBehaviour
{
    [SerializeField]
    private string fileName = "WordsSphere.png";

    [SerializeField]
    private SharingCanvasController sharingCanvasController;

    [SerializeField]
    private Camera sharingCamera;

    [SerializeField]
    private RenderTexture sharingRenderTexture;

    [SerializeField]
    private TextureFormat textureFormat;

    [SerializeField]
    private string message;

    private bool isSharing;

    private Texture2D sharingTexture2D;

    public void StartSharing()
    {
        if (isSharing)
        {
            return;
        }

        MyAnalytics.LogTapShareResultButton();

        isSharing = true;
        StartCoroutine(Share());
    }

    private IEnumerator Share()
    {
        yield return StartCoroutine(GetSharingTexture2D());

        var filePath = Application.persistentDataPath + "/" + fileName;
        // The same file name is reused, so each share overwrites the previous image.
        File.WriteAllBytes(filePath, sharingTexture2D.EncodeToPNG());

        new NativeShare()
            .SetSubject("Words Sphere - Best words puzzle game for your soul and mind")
            .SetText(message)
            .AddFile(filePath)
            .Share();

        yield return null;
        isSharing = false;
    }

    private IEnumerator GetSharingTexture2D()
    {
        sharingCanvasController.gameObject.SetActiveExtend(true);
        sharingCanvasController.DisplayCurrentGameSetting();
        // Waiting one frame lets the newly shown canvas and its text lay out before the camera
        // renders it.
        yield return null;

        sharingCamera.Render();
        if (sharingTexture2D != null)
        {
            // The previous capture is destroyed because a new texture is created on every share.
            Destroy(sharingTexture2D);
        }
        // ReadPixels copies from the active render texture, so the capture target is made active
        // briefly and the prior one is restored afterwards.
        var tempCache = RenderTexture.active;
        RenderTexture.active = sharingRenderTexture;
        sharingTexture2D = new Texture2D(sharingRenderTexture.width, sharingRenderTexture.height, textureFormat, false);
        sharingTexture2D.ReadPixels(new Rect(0, 0, sharingRenderTexture.width, sharingRenderTexture.height), 0, 0);
        sharingTexture2D.Apply();
        RenderTexture.active = tempCache;

        sharingCanvasController.gameObject.SetActiveExtend(false);
    }
}
