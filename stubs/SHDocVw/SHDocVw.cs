// Stand-in for Interop.SHDocVw, Internet Explorer's automation library; there is no browser on
// this machine. The windows are those opened in this process and not quit. Each call that changes
// a window prints one line on standard output, and appends it to the file that the SHDOCVW_LOG
// environment variable names, if set. Nothing is fetched: a navigation is busy and
// loading at first and completes by itself a short moment later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SHDocVw
{
    /// <summary>
    /// Internet Explorer's loading sequence passes through LOADED and INTERACTIVE, but this stub's
    /// ReadyState only ever reports LOADING or COMPLETE.
    /// </summary>
    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0,
        READYSTATE_LOADING = 1,
        READYSTATE_LOADED = 2,
        READYSTATE_INTERACTIVE = 3,
        READYSTATE_COMPLETE = 4
    }

    public interface IWebBrowser2
    {
        string LocationName { get; }
        string LocationURL { get; }
        bool Busy { get; }
        tagREADYSTATE ReadyState { get; }
        bool Visible { get; set; }
        void Quit();
        void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
    }

    [ComImport, Guid("E4ADADBB-6077-44FD-8935-B39038C0714A"), CoClass(typeof(InternetExplorerClass))]
    public interface InternetExplorer : IWebBrowser2
    {
    }

    [ComImport, Guid("23951A6C-0009-47D3-88B1-0C7CCB50D2CA"), CoClass(typeof(ShellWindowsClass))]
    public interface ShellWindows : IEnumerable
    {
    }

    public class ShellWindowsClass : ShellWindows
    {
        public IEnumerator GetEnumerator()
        {
            lock (InternetExplorerClass.OpenWindows)
            {
                // Only windows created in this process and not yet quit are listed here, whereas
                // the shell's list spans every open Internet Explorer and Explorer window.
                return InternetExplorerClass.OpenWindows.ToArray().GetEnumerator();
            }
        }
    }

    public class InternetExplorerClass : InternetExplorer
    {
        internal static readonly List<InternetExplorerClass> OpenWindows = new List<InternetExplorerClass>();
        private static int windowCount;
        private const int LOAD_MILLISECONDS = 300;

        private readonly int number;
        private bool visible;
        private DateTime loadedAt = DateTime.MinValue;

        public InternetExplorerClass()
        {
            lock (OpenWindows)
            {
                number = ++windowCount;
                OpenWindows.Add(this);
            }
            LocationName = LocationURL = string.Empty;
            Print("new window");
        }

        public string LocationName { get; private set; }
        public string LocationURL { get; private set; }

        public bool Busy
        {
            // Busy stays true for a fixed 300 milliseconds after Navigate2 and then turns false by
            // itself, unlike Internet Explorer, where it follows the real download.
            get { return DateTime.Now < loadedAt; }
        }

        public tagREADYSTATE ReadyState
        {
            get { return Busy ? tagREADYSTATE.READYSTATE_LOADING : tagREADYSTATE.READYSTATE_COMPLETE; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Print("Visible " + value);
            }
        }

        public void Quit()
        {
            lock (OpenWindows)
            {
                OpenWindows.Remove(this);
            }
            Print("Quit " + LocationURL);
        }

        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            // Internet Explorer gives the page's title as LocationName, but this stub sets it to
            // the URL and ignores Flags and TargetFrameName.
            LocationName = LocationURL = (string)URL;
            loadedAt = DateTime.Now.AddMilliseconds(LOAD_MILLISECONDS);
            byte[] body = PostData as byte[];
            Print(string.Format("Navigate2 {0} headers=[{1}] post=[{2}]", URL, ((string)Headers ?? string.Empty).TrimEnd(),
                body == null ? string.Empty : Encoding.ASCII.GetString(body)));
        }

        private void Print(string what)
        {
            string line = string.Format("IE#{0} {1}", number, what);
            Console.WriteLine(line);
            string log = Environment.GetEnvironmentVariable("SHDOCVW_LOG");
            if (!string.IsNullOrEmpty(log))
            {
                File.AppendAllText(log, line + Environment.NewLine);
            }
        }
    }
}
