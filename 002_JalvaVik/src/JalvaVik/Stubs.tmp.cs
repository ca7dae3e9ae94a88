using System;
using System.Collections.Generic;
using LanmeRia;
namespace JalvaVik
{
    public partial class AlarmOleEditors { private void Create(string nodeName) { throw new NotImplementedException(); } }
    public partial class UnbBrowser
    {
        private void Create(string nodeName) { throw new NotImplementedException(); }
        private bool ShowAlarmBrowser(IntPtr parentWnd, string node, bool areas, ref string value) { throw new NotImplementedException(); }
    }
}
