// Stand-in for the analytics service (GAnalytics), not rebuilt: a scene object whose calls each
// write one log line with their arguments.
using UnityEngine;

public class GAnalytics : MonoBehaviour
{
    public static GAnalytics Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void TrackScreen(string screen)
    {
        Debug.Log("[analytics] screen " + screen);
    }

    public void TrackCompetitive(string action, string label, int value)
    {
        Debug.Log("[analytics] competitive " + action + " " + label + " " + value);
    }

    public void TrackDeadmatch(string action, string label, int value)
    {
        Debug.Log("[analytics] deadmatch " + action + " " + label + " " + value);
    }

    public void TrackButtonClick(string button)
    {
        Debug.Log("[analytics] button " + button);
    }

    public void TrackSocial(string network, string action)
    {
        Debug.Log("[analytics] social " + network + " " + action);
    }
}
