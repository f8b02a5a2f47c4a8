using System;
using UnityEngine;

/// <summary>
/// Builds a new package file from the installed one and a downloaded patch, reporting through
/// callbacks on the engine's thread. The code names no patch format, so no patch can be applied:
/// Apply reports failure, and the caller's failure path runs.
/// </summary>
public class ApplyPatch : MonoBehaviour
{
    public string PatchFile { get; private set; }
    public string NewFile { get; private set; }

    /// <summary>
    /// The share of the new file built so far, from 0 to 1.
    /// </summary>
    public float Progress { get; private set; }

    public void Apply(string oldFile, string newFile, string patchFile, Action<ApplyPatch> onProgress,
        Action<ApplyPatch> onComplete, Action<ApplyPatch> onFailed)
    {
        PatchFile = patchFile;
        NewFile = newFile;
        Progress = 0f;
        if (onProgress != null)
        {
            onProgress(this);
        }
        AppLog.ErrorFormat("No patch format is known to apply {0} to {1}", patchFile, oldFile);
        if (onFailed != null)
        {
            onFailed(this);
        }
        Destroy(gameObject);
    }
}
