// Stand-ins for the Android system-bar helper and the native dialog plugin. The bars only keep their
// state; the dialog waits for the host to answer it.
using System;

public static class ApplicationChrome
{
    public enum States { Visible, Hidden, TranslucentOverContent }
    public static States statusBarState { get; set; }
    public static States navigationBarState { get; set; }
}

public class DialogManager
{
    public static DialogManager Instance { get; } = new DialogManager();

    private Action<bool> pending_;

    /// <summary>The open dialog's message and labels, or null when none is open.</summary>
    public string Message { get; private set; }
    public string[] Labels { get; private set; }

    public void SetLabel(string decide, string cancel, string close) { Labels = new[] { decide, cancel, close }; }

    public int ShowSelectDialog(string msg, Action<bool> del)
    {
        Message = msg;
        pending_ = del;
        return 0;
    }

    /// <summary>
    /// Host input: presses the decide (true) or cancel (false) button. The callback is told
    /// whether the dialog was cancelled, so the decide button answers false.
    /// </summary>
    public void Answer(bool decide)
    {
        var del = pending_;
        pending_ = null;
        Message = null;
        del?.Invoke(!decide);
    }
}
