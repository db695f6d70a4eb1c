// Stand-in for the NativeShare plug-in: no share sheet here, so the text is logged.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText) =>
        Engine.Log("share: " + body);
}
