using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

/// <summary>Answers the modal windows that an action opens, in turn, from a timer, as a user would.</summary>
public static class Modal
{
    public static void Answer(Action open, params Action<Form>[] answers)
    {
        Exception failure = null;
        Form answered = null;
        int next = 0;
        Timer timer = new Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f != answered);
            if (form == null)
            {
                return;
            }
            answered = form;
            try
            {
                if (next == answers.Length)
                {
                    throw new InvalidOperationException("Unexpected window: " + form.Text);
                }
                answers[next++](form);
            }
            catch (Exception ex)
            {
                failure = failure ?? ex;
                form.Close();
            }
        };
        timer.Start();
        try
        {
            open();
        }
        finally
        {
            timer.Dispose();
        }
        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
        Assert.Equal(answers.Length, next);
    }

    /// <summary>The title of the one box that an action shows; the box is closed.</summary>
    public static string BoxTitle(Action open)
    {
        string title = null;
        Answer(open, box =>
        {
            title = box.Text;
            box.Close();
        });
        return title;
    }

    public static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    /// <summary>Clicks the button that gives the result; Mono's message box names its Yes button by text alone.</summary>
    public static void Click(Form form, DialogResult result)
    {
        form.Controls.OfType<Button>().First(b => b.DialogResult == result || b.Text == result.ToString()).PerformClick();
    }
}
