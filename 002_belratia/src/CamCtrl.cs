using UnityEngine;

/// <summary>
/// Battle camera rig. A one-finger drag pans within bounds, pinch zooms, twist rotates, and LockAt
/// moves the rig to a target. The gesture and lock flags are static, so Busying reflects every
/// instance.
/// </summary>
[RequireComponent(typeof(FingerMotionDetector))]
public class CamCtrl : MonoBehaviour
{
    public Vector3 defaultPos = Vector3.zero;
    public float defaultDistance = 80;
    public float defaultheight = 40;
    public float defaultAngle = -40;
    public Vector2 moveSpeed = Vector2.one;
    public float momentumAmount = 35f;
    public Transform camMove;
    public SmoothFollow camFollow;
    public ShakeListener shakeEr;
    public float maxPosX;
    public float maxPosY;
    public float minPosX;
    public float minPosY;
    public float minDistance;
    public float maxDistance;
    public float lockAtDistance = 50f;
    static GameObject _locked;
    static float _reSet = 0.0f;

    static bool mDraging = false;
    float _curDistance;    // 聚焦前的镜头距离
    float _curHeight;
    Vector3 _curPos = Vector3.zero;		// 最后移动记录

    Transform camParent;

    Vector3 _momentum = Vector3.zero;
    Vector3 _startDragPos;//开始拖动
    static bool mPinching = false;          // 双指缩放
    static bool mRotating = false;          // 双指旋转
    Vector3 _lockedPos = Vector3.zero;      // 聚集目标当前的位置


    public static bool Busying
    {
        get
        {
            return mDraging || mPinching || mRotating || (_locked != null && _reSet > 0f);
        }
    }

    public GameObject LockedTarget
    {
        get
        {
            return _locked;
        }
        private set
        {

        }
    }
    public static CamCtrl instance { get; private set; }
    /// <summary>
    /// The most recently constructed component becomes instance.
    /// </summary>
    public CamCtrl()
    {
        instance = this;
    }

    void Awake()
    {
        _curPos = defaultPos;
    }

    void OnEnable()
    {
        // 重置镜头位置
        camMove.localPosition = _curPos;
        // Starts from the last recorded position, then eases to the defaults over two seconds,
        // because ResetCam(true) overwrites _curPos.
        ResetCam(true);
    }

    void OnDisable()
    {
        // 记录最后镜头位置
        _curPos = camMove.localPosition;
    }

    void Update()
    {
        if (_locked != null)
        {
            // A lock overrides momentum and reset. Height stays at 0.618 of the distance, e.g. a
            // distance of 50 gives 30.9.
            camMove.position = Vector3.Lerp(camMove.position, _lockedPos, Time.deltaTime * 3);

            camFollow.distance = Mathf.Lerp(camFollow.distance, lockAtDistance, 1.618f * Time.deltaTime);
            camFollow.height = camFollow.distance * 0.618f;
            return;
        }

        // Momentum is damped each frame and applied only while the rig stays inside bounds. The
        // reset waits until momentum falls below 0.01.
        if (_momentum.magnitude > 0.01f)
        {
            Vector3 offset = NGUIMath.SpringDampen(ref _momentum, 9, Time.deltaTime);
            if (InMoveRange(camMove.localPosition + offset))
            {
                camMove.Translate(offset);
            }
            return;
        }

        // 复位
        if (_reSet > 0f)
        {
            // _reSet counts down in seconds. While it is positive, the rig eases back to the saved
            // position, distance and height.
            camMove.localPosition = Vector3.Lerp(camMove.localPosition, _curPos, Time.deltaTime * 5);

            camFollow.distance = Mathf.Lerp(camFollow.distance, _curDistance, 3 * Time.deltaTime);
            camFollow.height = Mathf.Lerp(camFollow.height, _curHeight, 1.618f * Time.deltaTime);

            // If the rig is still out of bounds, it is also pulled toward the origin.
            if (!InMoveRange(camMove.localPosition))
            {
                camMove.localPosition = Vector3.Lerp(camMove.localPosition, Vector3.zero, Time.deltaTime);
            }

            _reSet -= Time.deltaTime;
            return;
        }
    }

    void PlaneDragStart()
    {
        // Presses that start on a UI-layer object are ignored, and so is any drag while a target
        // is locked.
        if ((UICamera.pressedObject != null && UICamera.pressedObject.layer == LayerMask.NameToLayer("UI")) || _locked != null)
            return;
        _startDragPos = camMove.localPosition;
        // The main camera is parented to the rig for the drag, and its old parent is kept for
        // PlaneDragEnd.
        camFollow.enabled = false;
        camParent = Camera.main.transform.parent;
        Camera.main.transform.parent = camMove;
    }

    void PlaneDragUpdate(Vector3 offset)
    {
        if ((UICamera.pressedObject != null && UICamera.pressedObject.layer == LayerMask.NameToLayer("UI")) || _locked != null)
            return;
        // The drag counts as dragging only after moving more than 2 units from its start.
        if (Vector3.Distance(camMove.localPosition, _startDragPos) > 2f)
        {
            mDraging = true;
        }

        if (_reSet > 0)
            _reSet = 0;

        // The offset is negated and rotated by minus the rig's yaw, so panning keeps screen
        // direction after a twist.
        float curAngle = this.transform.rotation.eulerAngles.y;
        Quaternion rotation = Quaternion.AngleAxis(-curAngle, Vector3.up);
        Vector3 curOffset = rotation * (-offset);
        if (InMoveRange(camMove.localPosition + curOffset))
        {
            camMove.Translate(curOffset);
        }
    }

    void PlaneDragEnd()
    {
        Camera.main.transform.parent = camParent;
        camFollow.enabled = true;
        mDraging = false;
    }
    void OnPinch(PinchGesture gesture)
    {
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            // A pinch cannot start while locked or resetting.
            if (_locked == null && _reSet <= 0)
            {
                mPinching = true;
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (mPinching)
            {
                // Each unit of delta cuts distance by 0.618. Height comes from defaultheight, not
                // the current height: a delta of 10 gives defaultheight - 16.18. The change
                // applies only strictly inside the min/max range.
                float distance = camFollow.distance - gesture.Delta * 0.618f;
                if (distance < maxDistance && distance > minDistance)
                {
                    camFollow.distance = distance;
                    camFollow.height = defaultheight - gesture.Delta * 1.618f;
                }
            }
        }
        else
        {
            if (mPinching)
            {
                mPinching = false;
            }
        }
    }

    void OnTwist(TwistGesture gesture)
    {
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            if (_locked == null)
            {
                mRotating = true;
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (mRotating)
            {
                transform.Rotate(0, gesture.DeltaRotation, 0);
            }
        }
        else
        {
            if (mRotating)
            {
                mRotating = false;
            }
        }

    }

    bool InMoveRange(Vector3 pos)
    {
        // The bounds are exclusive. minPosY and maxPosY limit the z axis.
        if (pos.x > minPosX && pos.x < maxPosX && pos.z > minPosY && pos.z < maxPosY)
        {
            return true;
        }
        return false;
    }

    public void ResetCam(bool resetDefault)
    {
        if (resetDefault)
        {
            _curDistance = defaultDistance;
            _curHeight = defaultheight;
            _curPos = defaultPos;
        }
        // Two seconds of easing run in Update. Any lock is also cleared.
        _reSet = 2;
        _locked = null;
        transform.localRotation = Quaternion.Euler(0, defaultAngle, 0);
    }

    public void LockAt(GameObject obj)
    {
        // 解除聚焦
        if (obj == null)
        {
            _locked = null;
            return;
        }

        if (_reSet > 0.0f)
            _reSet = 0;

        // The current view is saved as the target for a later ResetCam(false).
        _curDistance = camFollow.distance;
        _curHeight = camFollow.height;
        _curPos = camMove.localPosition;

        // The target position is read once. The rig does not follow the target afterwards.
        _lockedPos = obj.transform.position;

        _locked = obj;


    }
}
