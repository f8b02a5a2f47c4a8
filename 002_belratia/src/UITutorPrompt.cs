using belratia.client;
using UnityEngine;

/// <summary>
/// When enabled, shows the prompt effect if the current mission id is in promptMission. A click
/// hides it.
/// </summary>
public class UITutorPrompt : MonoBehaviour
{
    public string[] promptMission;

    public GameObject fxPrompt;

    void OnEnable()
    {
        var currentMissionId = MissionHelper.Instance.current.id;

        // With no effect or an empty list, the effect is left as it was.
        if (fxPrompt != null && promptMission.Length > 0)
        {
            bool IsPrompt = false;

            foreach (var msid in promptMission)
            {
                if (currentMissionId == msid)
                {
                    IsPrompt = true;
                }
            }

            if (IsPrompt)
            {
                fxPrompt.SetActive(true);
            }
            else
            {
                fxPrompt.SetActive(false);
            }
        }
    }

    void OnClick()
    {
        if (fxPrompt != null)
        {
            fxPrompt.SetActive(false);
        }
    }
}
