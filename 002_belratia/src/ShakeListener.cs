using UnityEngine;

public class ShakeListener : MonoBehaviour {
	public delegate void ShakeHandler(float time);

	/// <summary>
	/// Static event shared by all listeners; whichever instance detects a shake raises it for every
	/// subscriber.
	/// </summary>
	public static event ShakeHandler OnShakeInput;

	public int shakeLv = 2;
	private bool _listening;

	private Vector3 _lastDir;
	private float _lastForce;
	private int _shakeCount;
	private float _shakeSpeed;
	private float _startTime;

	public void StartListen(ShakeHandler fun) {
		_listening = true;
		OnShakeInput += fun;
	}

	public void StopListen(ShakeHandler fun) {
		_listening = false;
		OnShakeInput -= fun;
	}

	private void Update() {
		if (!_listening) {
			return;
		}
		if (ShakeDetection() || Shake_EditMode()) {
			// Passes the seconds since the first strong movement of this shake.
			OnShakeInput(Time.time - _startTime);
			UIMessage.Handheld_Vibrate();
		}
	}

	private bool ShakeDetection() {
		// More than one second without a strong movement restarts the count.
		if (Time.time - _lastForce > 1) {
			_shakeCount = 0;
		}

		// Change in squared acceleration length since last frame; above 1 counts as one strong
		// movement.
		_shakeSpeed = Mathf.Abs(Input.acceleration.sqrMagnitude - _lastDir.sqrMagnitude);
		_lastDir = Input.acceleration;

		if (_shakeSpeed > 1) {
			_lastForce = Time.time;

			if (_shakeCount == 0) {
				_startTime = Time.time;
			}
			// The count is compared before incrementing, so this fires on the (shakeLv+1)th
			// movement; the default 2 needs three.
			if (_shakeCount++ >= shakeLv) {
				_shakeCount = 0;
				return true;
			}
		}
		return false;
	}

	// 使用mouse模拟震动输入
	private bool Shake_EditMode() {
		if (Application.platform != RuntimePlatform.WindowsEditor) {
			return false;
		}

		if (Time.time - _lastForce > 1) {
			_shakeCount = 0;
		}

		// In the Windows editor a middle-mouse release counts as one strong movement, using the
		// same counters.
		if (Input.GetMouseButtonUp(2)) {
			_lastForce = Time.time;

			if (_shakeCount == 0) {
				_startTime = Time.time;
			}
			if (_shakeCount++ >= shakeLv) {
				_shakeCount = 0;
				return true;
			}
		}
		return false;
	}
}
