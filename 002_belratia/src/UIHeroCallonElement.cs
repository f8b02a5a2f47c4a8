using UnityEngine;
using cslib;
using belratia.client;
using elnovik.excel;

/// <summary>
/// Holds no fields or behaviour.
/// </summary>
public class UIHeroCallonElement : MonoBehaviour
{


}
