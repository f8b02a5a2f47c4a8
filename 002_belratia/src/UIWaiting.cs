using UnityEngine;

public class UIWaiting : TinyUpdate
{
    public UISlider icoLoading;

    /// <summary>
    /// Loops the bar: 0.1 per tick, reset to 0 on the tick after it reaches 1.
    /// </summary>
    public override void OnTinyUpdate(float deltaTime)
    {
        if (icoLoading.sliderValue < 1f)
            icoLoading.sliderValue += 0.1f;
        else
            icoLoading.sliderValue = 0f;
    }
}
