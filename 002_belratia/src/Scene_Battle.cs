using UnityEngine;

public class Scene_Battle : SceneBase {
    public BattleUI btUI;

    // Use this for initialization
    void Start() {
        StartScene();
    }

    /// <summary>
    /// Back only closes the focused window. It never leaves the battle scene.
    /// </summary>
    public override void BackUI() {
        if (currentFocus != null) { currentFocus.Close(); }
    }
}
