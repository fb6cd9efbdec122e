// Stand-in for the QR scanner plugin (a camera and a decoder; the camera is a device that can't be
// had here): the host hands in the decoded text, which the person types.
using System;
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
    // Stand-in only: who gets the scanned text.
    public Action<string> onScanFinished;
    bool working;
    bool decoded;

    public void StartWork()
    {
        working = true;
        decoded = false;
    }

    public void StopWork()
    {
        working = false;
    }

    public void Reset()
    {
        decoded = false;
    }

    // Stand-in only: the camera saw this text. While working, one result is handed on, then none until Reset.
    public void Decode(string text)
    {
        if (!working || decoded)
            return;
        decoded = true;
        onScanFinished?.Invoke(text);
    }
}
