/*
 * Show finds the LevelScoreTracker and LevelMetrics under LevelManager.instance.root, writes their
 * times into the label and enables it; Hide only disables the label.
 */
using UnityEngine;

/// <summary>
/// Shows the finished level's time against its medal times.
/// </summary>
public class RecordsPanel : MonoBehaviour
{
    public static RecordsPanel instance;

    public UILabel label;

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy ()
    {
        instance = null;
    }

    public void Show ()
    {
        LevelScoreTracker tracker = LevelManager.instance.root.GetComponentInChildren<LevelScoreTracker>();
        LevelMetrics metrics = LevelManager.instance.root.GetComponentInChildren<LevelMetrics>();

        // Times are printed with one decimal, so 12.345 gives "12.3"; the gold line is added only
        // when disableGold is false.
        string text = I18n.T("Time") + ": " + tracker.time.ToString("0.0") + "\n"
            + I18n.T("Silver") + ": " + metrics.silverTime.ToString("0.0");
        if (!metrics.disableGold)
            text += "\n" + I18n.T("Gold") + ": " + metrics.goldTime.ToString("0.0");

        label.text = text;
        label.enabled = true;
    }

    public void Hide ()
    {
        label.enabled = false;
    }
}
