using UnityEngine;

public class UIMutexGameObject : MonoBehaviour {

    public GameObject[] group1;
    public GameObject[] group2;

    /// <summary>
    /// Exactly one group is active: true shows group1 and hides group2, false does the reverse.
    /// </summary>
    public void SwitchGroup(bool bGroup1)
    {
        foreach (var go in group1)
            go.SetActive(bGroup1);
        foreach (var go in group2)
            go.SetActive(!bGroup1);
    }
}
