using UnityEngine;

public class TestAnimation : MonoBehaviour {

    public GameObject target;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// One button per animation state on target, in a 100-pixel-wide strip at the top left.
    /// Clicking a button plays that state.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, 100, 1000));
        {
            foreach (AnimationState state in target.animation)
            {
                if (GUILayout.Button(state.name))
                {
                    target.animation.Play(state.name);
                }
            }
        }
        GUILayout.EndArea();
    }
}
