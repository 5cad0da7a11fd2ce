using System;
using TorvoTor.PerfectIt.Core;

/// <summary>
/// Turns the progress the gathering and the checks report, step by step, into one percentage of
/// the whole bar, and hands each new value to the view.
/// </summary>
public sealed class ProgressUpdateAdapter : IProgressUpdateService
{
    private readonly Action<int> update;

    /// <summary>The share of the bar that finished steps have filled, in percent.</summary>
    private int completed;

    public ProgressUpdateAdapter(Action<int> update)
    {
        this.update = update;
    }

    public int ValueOfTotalBar { get; set; } = 100;

    public void TrackProgress(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0)
    {
        int percent;
        if (countDirect != 0)
        {
            completed = countDirect;
            percent = countDirect;
        }
        else
        {
            percent = completed + (topValue > 0 ? proportionOfBar * Math.Min(count, topValue) / topValue : 0);
            if (topValue > 0 && count >= topValue)
            {
                completed = percent;
            }
        }

        update(Math.Max(0, Math.Min(ValueOfTotalBar, percent * ValueOfTotalBar / 100)));
    }

    public void ResetProgressTracking()
    {
        completed = 0;
        update(0);
    }
}
