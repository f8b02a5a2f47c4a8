using UnityEngine;

/// <summary>
/// Scales this object with the pinch zoom and keeps the main camera's x and z inside its renderer
/// bounds. Camera y is never changed.
/// </summary>
public class SceneBound : MonoBehaviour {
	private Camera _camera;
	private TBPinchZoom _tbZoom;

	private Vector3 _defaultScale;

	private void Start() {
		_camera = Camera.main;
		if (_camera != null) {
			_tbZoom = _camera.GetComponent<TBPinchZoom>();
		}
        _defaultScale = transform.localScale;
	}

	// Update is called once per frame
    private void LateUpdate() {
        if (renderer == null) { return; }

		if (_camera == null) {
			return;
		}

	    float zoom = _tbZoom.ZoomAmount;
        // ZoomAmount is read as a percentage. For example, zoom 50 scales the default size by 1.5,
        // widening the area the camera may move in.
        transform.localScale = _defaultScale * (1 + zoom / 100);

	    var position = _camera.transform.position;
        if (_camera.transform.position.x < renderer.bounds.min.x) {
            position.x = renderer.bounds.min.x;
        }
        if (_camera.transform.position.x > renderer.bounds.max.x) {
            position.x = renderer.bounds.max.x;
        }
        if (_camera.transform.position.z < renderer.bounds.min.z) {
            position.z = renderer.bounds.min.z;
        }
        if (_camera.transform.position.z > renderer.bounds.max.z) {
            position.z = renderer.bounds.max.z;
        }
        _camera.transform.position = position;
	}
}
