using UnityEngine;

/// <summary>
/// Pulses the alpha of every child renderer between min and max, one full cycle per interval
/// seconds.
/// </summary>
public class MeleeFrame : MonoBehaviour
{
    public float interval = 3.0f;
    public float min;
    public float max = 1.0f;
    public Color colorNormal;
    public Color colorGood;
    public Color colorBad;

    private float radian;
    private float speed;

    void OnEnable()
    {
        // interval must be positive; 3 s gives about 2.09 rad/s. Starting at PI makes the first
        // frame show min.
        speed = Mathf.PI * 2.0f / interval;
        radian = Mathf.PI;
    }

    void Start()
    {
        Clear(colorNormal);
    }

    void Update()
    {
        for(int idx = 0; idx < transform.childCount; idx ++)
        {
            Transform child = transform.GetChild(idx);

            Color col = child.renderer.material.GetColor("_Color");
            // Maps cos onto 0..1, so alpha at PI is min and at 0 or 2PI is max.
            float cosVal = 0.5f * (1.0f + Mathf.Cos(radian));
            col.a = cosVal * (max - min) + min;

            child.renderer.material.SetColor("_Color", col);
        }

        radian += Time.deltaTime * speed;
    }

    public void Clear(Color color)
    {
        for(int idx = 0; idx < transform.childCount; idx ++)
        {
            transform.GetChild(idx).renderer.material.SetColor("_Color", color);
        }
    }
}
