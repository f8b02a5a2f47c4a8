using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends every registered Wobble on a rush or back to its place together.
/// </summary>
public class WobbleCommander : MonoBehaviour
{
    public List<Wobble> wobblers = new List<Wobble>();

    public void Rush(float time)
    {
        // Wobbles whose groups were destroyed are dropped first.
        wobblers.RemoveAll(w => w == null);
        foreach (Wobble w in wobblers)
            w.Rush(time);
    }

    public void Back(float time)
    {
        wobblers.RemoveAll(w => w == null);
        foreach (Wobble w in wobblers)
            w.Back(time);
    }
}
