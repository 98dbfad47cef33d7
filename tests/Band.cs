using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>Shows a toolbar band in a window, as Internet Explorer does.</summary>
public static class Band
{
    /// <summary>Shows and paints the band, then closes its window; returns the first failure of its message loop, or null.</summary>
    public static Exception ShowAndPaint(Control band)
    {
        Exception failure = null;
        ThreadExceptionEventHandler onFailure = (sender, e) => failure = failure ?? e.Exception;
        Application.ThreadException += onFailure;
        using (Form host = new Form())
        {
            host.Controls.Add(band);
            host.Show();
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(30);
            }
        }
        Application.ThreadException -= onFailure;
        return failure;
    }
}
