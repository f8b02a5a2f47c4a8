using UnityEngine;

/// <summary>
/// Base for small widgets that animate themselves: OnTinyUpdate runs once per frame with the frame
/// time while the component is enabled.
/// </summary>
public class TinyUpdate : MonoBehaviour
{
    protected void Update()
    {
        OnTinyUpdate(Time.deltaTime);
    }

    public virtual void OnTinyUpdate(float deltaTime)
    { }
}
