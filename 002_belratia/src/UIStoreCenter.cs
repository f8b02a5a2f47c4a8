using UnityEngine;
using belratia.client;



/// <summary>
/// Holds only a store window reference; its handlers are empty.
/// </summary>
public class UIStoreCenter : MonoBehaviour
{
    public UIStoreWindow winStore;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
    }
}
