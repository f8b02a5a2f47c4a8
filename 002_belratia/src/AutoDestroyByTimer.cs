using UnityEngine;

public class AutoDestroyByTimer : MonoBehaviour
{
    public float timer;

    private float destroyTime;

    void Start ()
    {
        // The deadline is fixed at Start, so changing timer later does nothing.
        destroyTime = Time.time + timer;
    }

    void Update ()
    {
        // 判断时间
        if (destroyTime <= Time.time)
        {
            // 摧毁物体
            Destroy(gameObject);

            // 移动destroyTime
            destroyTime = float.MaxValue;
        }
    }
}
