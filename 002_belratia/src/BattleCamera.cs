using UnityEngine;
using belratia.client;

public class BattleCamera : MonoBehaviour
{
    public SmoothLookAt camLookAt = null;
    public SmoothFollow camFollow = null;
    public TweenPosition camPosTw = null;

    public ClientHero self;
    public ClientHero enemy;

    //看向的目标中心点
    public Transform center;

    //相机停止时的两个位置
    public Transform posA;
    public Transform posB;
    private int _dir = 1;

    /// <summary>
    /// A hero placed at positive z is turned 180 degrees, and _dir flips the side the camera ends
    /// on.
    /// </summary>
    public void StartChalleng()
    {
        if (self.gameObject.transform.position.z > 0)
        {
            _dir = -1;
            self.gameObject.transform.Rotate(new Vector3(0, 180, 0));
        }
        camFollow.target = self.gameObject.transform.FindChild("camPos");
    }

    public void EndCamAction()
    {
        if (_dir == -1)
            camLookAt.target = posB;
        else
            camLookAt.target = posA;

        GetComponent<SmoothFollow>().enabled = false;
        GetComponent<SmoothLookAt>().enabled = true;

        // The final view sits 3 up and 10 behind the center on the self side. With _dir -1 the
        // offset is (0, 3, 10).
        MoveTo(center.position + new Vector3(0, 3, -10 * _dir), 1f, null);
    }

    private void MoveTo(Vector3 targetPos, float time, string funCall)
    {
        // Disabling, setting from/to, then Reset and Play restarts the tween from the camera's
        // current position.
        if (camPosTw.enabled) camPosTw.enabled = false;

        camPosTw.from = transform.position;
        camPosTw.to = targetPos;
        camPosTw.duration = time;

        if (funCall != null)
            camPosTw.callWhenFinished = funCall;
        else
            camPosTw.callWhenFinished = null;

        camPosTw.enabled = true;
        camPosTw.Reset();
        camPosTw.Play(true);
    }
}
