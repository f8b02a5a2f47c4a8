using UnityEngine;
using System.Collections;

/// <summary>
/// Fades targetMat alpha up and down while enabled, flipping direction every 2 s.
/// </summary>
public class MatAlpha : MonoBehaviour
{
    public Material targetMat = null;

    public float alpha
    {
        set {
            if(targetMat != null)
            {
                Color col = targetMat.GetColor("_Color");
                targetMat.SetColor("_Color", new Color(col.r, col.g, col.b, value));
            }
        }

        get
        {
            if(targetMat != null)
            {
                // Material.color reads the same "_Color" property the setter writes.
                return targetMat.color.a;
            }

            return 0.0f;
        }
    }

    bool _forward = false;

    void OnEnable()
    {
        alpha = 0.1f;
        _forward = true;
        // Each run waits 2 s, flips direction and starts the next, so the cycle repeats.
        StartCoroutine(Transfer());
    }

    IEnumerator Transfer()
    {
        yield return new WaitForSeconds(2.0f);
        _forward = !_forward;
        StartCoroutine(Transfer());
    }

    void Update()
    {
        if(targetMat == null)
        {
            return;
        }

        if(_forward)
        {
            // At 0.4 per second over 2 s, alpha moves about 0.8, from 0.1 to about 0.9 and back.
            alpha += 0.4f * Time.deltaTime;
        }else{
            alpha -= 0.4f * Time.deltaTime;
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        alpha = 0.1f;
    }
}
