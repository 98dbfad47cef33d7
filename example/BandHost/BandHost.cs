// Example host, standing in for Internet Explorer loading a toolbar: given a toolbar DLL path, it
// creates the class marked [BandObject], shows it docked in a window titled with the attribute's
// name, and runs the message loop.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BandObjectsLib;

static class BandHost
{
    [STAThread]
    static void Main(string[] args)
    {
        // As Internet Explorer does for a registered band, the toolbar's own references load from its folder.
        string bandFolder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
        AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
        {
            string candidate = Path.Combine(bandFolder, new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
        };
        Type bandType = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsDefined(typeof(BandObjectAttribute), false));
        BandObjectAttribute attribute = (BandObjectAttribute)bandType.GetCustomAttributes(typeof(BandObjectAttribute), false)[0];
        Control band = (Control)Activator.CreateInstance(bandType);
        band.Dock = DockStyle.Top;
        Form host = new Form();
        host.Text = attribute.Name;
        host.Controls.Add(band);
        Application.Run(host);
    }
}
