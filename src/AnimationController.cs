/*
 * Forwards the setup, show, hide and teardown calls to a set of animated items so they run
 * together.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

    [SerializeField] AnimatedItem[] items;

    public void BeforeShow()
    {
        foreach (AnimatedItem item in items)
        {
            item.BeforeShow();
        }
    }

    public void AfterHide()
    {
        foreach (AnimatedItem item in items)
        {
            item.AfterHide();
        }
    }

    /// <summary>
    /// Returns the longest duration any item reports, so a caller can wait that long for all of
    /// them to finish. With no items it returns 0.
    /// </summary>
    public float Show()
    {
        float showTime = 0;
        foreach (AnimatedItem item in items)
        {
            float time = item.show();
            if (showTime < time)
            {
                showTime = time;
            }
        }

        return showTime;
    }

    /// <summary>
    /// Follows the same rule as Show, applied to the hide durations.
    /// </summary>
    public float Hide()
    {
        float hideTime = 0;
        foreach (AnimatedItem item in items)
        {
            float time = item.hide();
            if (hideTime < time)
            {
                hideTime = time;
            }
        }

        return hideTime;
    }

}
