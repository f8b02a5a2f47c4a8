using UnityEngine;

/// <summary>
/// Device tiers; higher values mean better hardware, and 0 is unknown.
/// </summary>
public enum DeviceLevel
{
	unknown = 0,
	lack = 1,	// 配置低
	normal = 2,	// 配置正常
	nice = 3, // 优秀配置
}
