using UnityEngine;

/// <summary>
/// Callback for one finished WWW download.
/// </summary>
public delegate void DownloadOneComplete(WWW www);
