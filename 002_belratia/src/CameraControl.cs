using UnityEngine;
using System.Collections;
using belratia.client;
using elnovik.xml;
using elnovik;

/// <summary>
/// Town map camera. It follows a locked target, and otherwise pans by finger drag with momentum.
/// Position and field of view are kept in statics across disable so a recreated camera resumes
/// where it was.
/// </summary>
[RequireComponent(typeof(FingerMotionDetector))]
[RequireComponent(typeof(Camera))]
public class CameraControl : IgnoreTimeScale
{
    public static CameraControl instance { get; private set; }

    public CameraControl()
    {
        instance = this;
    }


    private static Vector3 curPos;
    private static float curFov = -1;

    private static bool _locked;
    private static GameObject _lockedTarget;

    public Vector2 _moveSpeed = Vector2.one;
    public float _momentumAmount = 35f;

    bool forward = false;

    private Vector3 _momentum = Vector3.zero;

    void Awake()
    {
        forward = false;
        // A zero position or a -1 fov means nothing has been saved yet.
        if (!curPos.Equals(new Vector3(0, 0, 0)))
            transform.position = curPos;
        if (curFov != -1)
            camera.fov = curFov;
    }

    public static void LockAt(GameObject target)
    {
        _locked = true;
        _lockedTarget = target;
    }

    public static void Free()
    {
        Free(null);
    }

    public static void Free(GameObject target)
    {
        UIMessage.instance.ShowGuidePoint(false);

        // With a target given, it frees only if that target is the locked one. Free(null) always
        // frees.
        if (target != null && target != _lockedTarget)
            return;

        _locked = false;
        _lockedTarget = null;
    }

    /// <summary>
    /// Each call reverses the previous one: a 15 degree tilt plus a 10 unit height change.
    /// </summary>
    public void Switch()
    {
        if (forward)
        {
            transform.Rotate(new Vector3(15, 0, 0));
            transform.localPosition += new Vector3(0, 10, 0);
            forward = !forward;
        }
        else
        {
            transform.Rotate(new Vector3(-15, 0, 0));
            transform.localPosition -= new Vector3(0, 10, 0);
            forward = !forward;
        }
    }

    void Update()
    {
        // A locked target that has been destroyed releases the lock.
        if (_locked && _lockedTarget == null)
        {
            Free();
            return;
        }

        if (_locked)
        {
            // Keeps the current height and stays 30 units toward -z from the target, easing at a
            // factor of 6 times deltaTime.
            Vector3 targetPos = new Vector3(_lockedTarget.transform.position.x,
                transform.position.y, _lockedTarget.transform.position.z - 30);
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 6f);
        }
        else
        {
            //delta计算只能在Update开始处计算
            float deltaTime = this.UpdateRealTimeDelta();

            // 移动先看看剩余多少;
            if (_momentum.magnitude > 0.01f)
            {
                // SpringDampen decays _momentum each frame. Movement stops once it drops below
                // 0.01.
                transform.localPosition += NGUIMath.SpringDampen(ref _momentum, 9f, deltaTime);
            }
        }
    }

    void OnDisable()
    {
        curPos = transform.position;
        curFov = camera.fov;
    }

    void OnFingerMove(FingerMotionEvent e)
    {
        // Only the first finger pans.
        if (e.Finger.Index != 0)
            return;
        if (e.Phase == FingerMotionPhase.Started)
        {
            if (UICamera.pressedObject != null && UICamera.pressedObject.layer == LayerMask.NameToLayer("UI"))
                return;
        }
        else if (e.Phase == FingerMotionPhase.Updated)
        {
            if (UICamera.pressedObject != null && UICamera.pressedObject.layer == LayerMask.NameToLayer("UI"))
                return;
            // The map moves opposite to the finger so it follows the drag. Screen y maps to world
            // z.
            Vector3 m = new Vector3(
            Vector2.Scale(e.Finger.DeltaPosition * Time.deltaTime, -_moveSpeed).x,
            0,
            Vector2.Scale(e.Finger.DeltaPosition * Time.deltaTime, -_moveSpeed).y);

            transform.localPosition += m;
            // Momentum gathers a share of each move and is applied in Update whenever the camera
            // is not locked.
            _momentum = Vector3.Lerp(_momentum, _momentum + m * (0.01f * _momentumAmount), 0.67f);
        }
        else
        {
            StartCoroutine(EndDrag());
        }
    }

    IEnumerator EndDrag()
    {
        yield return new WaitForEndOfFrame();
    }
}
