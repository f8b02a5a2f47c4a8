using UnityEngine;

public class FrameCounter : MonoBehaviour {
	public float updateInterval = 0.5f;
	public UILabel frameLabel;
	public UILabel stateNet;

	private float accum = 0; //目前统计区间累积的时间
	private int frames = 0; //目前统计区间累积的帧数
	private float timeLeft; //目前统计区间剩余的时间

	void Start() {
		ReSet();
	}

	void Update() {
		// The network state and offline reason refresh every frame, unlike the fps text.
		stateNet.text = Client.instance.NetState + "(" + Client.instance.OfflineReason + ")";
		timeLeft -= Time.deltaTime;
		accum += Time.deltaTime;
		frames++;

		if (timeLeft <= 0) {  //当统计区间用完
			// Average over the interval, e.g. 30 frames in 0.5 s shows 60.00.
			float fps = frames / accum;
			frameLabel.text = "Fps: " + fps.ToString("f2"); ;  //用统计区间的平均值显示帧率
			ReSet();
		}
	}
	private void ReSet() {
		timeLeft = updateInterval;
		accum = 0.0F;
		frames = 0;
	}
}
