using UnityEngine;

/// <summary>
/// Callback given the DTask when all its downloads finish.
/// </summary>
public delegate void DownloadAllComplete(DTask task);
