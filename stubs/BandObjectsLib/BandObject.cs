// Stand-in for BandObjectsLib, the library that lets Internet Explorer host a UserControl as a
// toolbar band. Internet Explorer is not on this machine: this holds only what the two toolbars
// and example/BandHost call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BandObjectsLib
{
    [Flags]
    public enum BandObjectStyle
    {
        Horizontal = 2,
        ExplorerToolbar = 4
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BandObjectAttribute : Attribute
    {
        public BandObjectAttribute(string name, BandObjectStyle style)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class BandObject : UserControl
    {
        public Size MinSize { get; set; }
    }
}
