using UnityEngine;

/// <summary>
/// Progress callback receiving the DTask.
/// </summary>
public delegate void DownloadAllProgress(DTask www);
