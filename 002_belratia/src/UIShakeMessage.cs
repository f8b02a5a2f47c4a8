using UnityEngine;

/// <summary>
/// Fills a slider from device shakes. A start burst begins the run, each later accepted shake adds
/// shakeStep, and a full slider reports completion.
/// </summary>
public class UIShakeMessage : MonoBehaviour
{
    public UISlider slidProgress;
    public UIWindow targetWindow;

    public AudioClip clip;

    public int shakeLv = 2;
    public float shakeCd = 1f;
    public float shakeStep = 1f;

    float _progress;

    Vector3 _lastDir;
    float _lastForce;
    float _lastShake;
    int _shakeCount;
    float _shakeSpeed;

    float _startTime;
    float _slidValue;

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        _progress = 0;
        _startTime = 0f;
        _slidValue = 0f;

        if (slidProgress)
            slidProgress.sliderValue = _slidValue;
    }

    void Update()
    {
        if (ShakeDetection() || Shake_EditMode())
        {
            // Once progress reaches 1, OnShake and the sound are skipped, but the slider still
            // climbs.
            _progress += shakeStep;
            if (_progress < 1f)
            {
                targetWindow.OnShake(_progress);               
                if (clip!= null)
                {
                    SfxLibrary.instance.PlaySound(clip);
                }
			}
        }

        // The slider eases toward progress at 1 per second, so a jump from 0 to 0.5 takes 0.5 s to
        // fill.
        if (_slidValue < _progress)
        {
            _slidValue += Time.deltaTime;
        }                        

        if (slidProgress)
            slidProgress.sliderValue = _slidValue;

        if(_slidValue >= 1f)
		{
			// Passes the seconds elapsed since the start burst.
			targetWindow.OnShakeComplete(Time.time - _startTime);

            UIMessage.Handheld_Vibrate();

			Reset();
		}
    }

    /// <summary>
    /// Counts frames whose change in squared acceleration exceeds 1. The count resets after 1 s
    /// with no such frame.
    /// </summary>
    bool ShakeDetection()
    {
        if ((Time.time - _lastForce) > 1f)
            _shakeCount = 0;

        // Squared magnitudes are compared, so a change of direction at the same strength does not
        // register.
        _shakeSpeed = (Mathf.Abs(Input.acceleration.sqrMagnitude - _lastDir.sqrMagnitude));

        _lastDir = Input.acceleration;
        if (_shakeSpeed > 1)
        {
            _lastForce = Time.time;
            
            //shake in process
            if (_startTime > 0f)
            {
                // During a run, an accepted shake needs shakeLv strong frames and more than
                // shakeCd seconds since the last one.
                if (++_shakeCount >= shakeLv && (Time.time - _lastShake) > shakeCd)
                {
                    _lastShake = Time.time;
                    _shakeCount = 0;
                    return true;
                }
            }

            //try to start
            if (_startTime == 0f)
            {
                // Starting needs more than 3 strong frames. A non-zero _startTime then marks the
                // run as started.
                if (++_shakeCount > 3)
                {
                    targetWindow.OnShake(0f);
                    UIMessage.Handheld_Vibrate();

                    _lastShake = Time.time;
                    _shakeCount = 0;

                    _startTime = Time.time;

                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// In the Windows editor, each middle mouse release counts as one strong frame under the same
    /// rules, without vibration.
    /// </summary>
    bool Shake_EditMode()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
            return false;

        if ((Time.time - _lastForce) > 1f)
            _shakeCount = 0;

        if (Input.GetMouseButtonUp(2))
        {
            _lastForce = Time.time;

            //shake in process
            if (_startTime > 0f)
            {
                if (++_shakeCount >= shakeLv && (Time.time - _lastShake) > shakeCd)
                {
                    _lastShake = Time.time;
                    _shakeCount = 0;
                    return true;
                }
            }

            //try to start
            if (_startTime == 0f)
            {
                if (++_shakeCount > 3)
                {
                    targetWindow.OnShake(0f);

                    _lastShake = Time.time;
                    _shakeCount = 0;

                    _startTime = Time.time;
                    return true;
                }
            }
        }

        return false;
    }
}
