using UnityEngine;

/// <summary>
/// Stored as a byte: 0 means cache, 1 means download.
/// </summary>
public enum XAssetFrom : byte
{
	XA_FROM_CACHE = 0,
	XA_FROM_DOWNLOAD = 1
}
