using System;
using System.Collections.Generic;

/// <summary>Timed calls: each runs once after its delay in ms, unless cancelled first.</summary>
public class TaskHelper
{
    public class GameTaskCell
    {
        internal float delay;
        internal Action call;
        internal bool done;

        public void Cancel() => done = true;
    }

    private List<GameTaskCell> cells = new List<GameTaskCell>();

    public GameTaskCell Add(float delay, Action call)
    {
        var cell = new GameTaskCell { delay = delay, call = call };
        cells.Add(cell);
        return cell;
    }

    public void Update(float ms)
    {
        // Cells added by a call wait for the next update.
        foreach (var cell in cells.ToArray())
        {
            if (!cell.done && (cell.delay -= ms) <= 0)
            {
                cell.done = true;
                cell.call();
            }
        }
        cells.RemoveAll(cell => cell.done);
    }
}
