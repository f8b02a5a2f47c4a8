using UnityEngine;

/// <summary>
/// Callback for one failed WWW download, given that request.
/// </summary>
public delegate void DownloadOneFail(WWW www);
