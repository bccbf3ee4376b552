/*
 * Displays one hostage's status in the UI: setting State stores the value and immediately redraws
 * the dead marker and image tint to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class HostageItem : MonoBehaviour
{
    public GameObject deadFlag;
    public Image image;

    private HostageState state;

    public HostageState State
    {
        get
        {
            return state;
        }

        set
        {
            state = value;

            // Redraws on every assignment, even when the value is unchanged.
            Refresh();
        }

    }

    private void Refresh()
    {
        // Dead and Rescued differ only in the dead marker; Ordinary is tinted black. Any other
        // value leaves the display as it was.
        switch(state)
        {
            case HostageState.Dead:
                deadFlag.gameObject.SetActive(true);
                image.color = Color.white;
                break;
            case HostageState.Ordinary:
                deadFlag.gameObject.SetActive(false);
                image.color = Color.black;
                break;
            case HostageState.Rescued:
                deadFlag.gameObject.SetActive(false);
                image.color = Color.white;
                break;
            default:
                break;
        }
    }
}
