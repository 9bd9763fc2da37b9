// Stand-in for the ActiveX viewer controls (AxAUTOVUEXLib.AxAutoVueX and AxAVCOMPAREXLib.AxAvCompareX).
// The real controls are Windows-only COM renderers; these plain WinForms controls keep what the
// code sets on them (file, markup state, zoom) and draw it as text so a run can show it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxAUTOVUEXLib
{
    public delegate void _DAutoVueXEvents_ModeChangedEventHandler(object sender, _DAutoVueXEvents_ModeChangedEvent e);

    public class _DAutoVueXEvents_ModeChangedEvent
    {
        public int mode;
        public _DAutoVueXEvents_ModeChangedEvent(int mode) { this.mode = mode; }
    }

    public class AxAutoVueX : Control, ISupportInitialize
    {
        private string src;
        public AxHost.State OcxState { get; set; }
        public bool MrkColorsToolbar { get; set; }
        public bool MrkEntitiesToolbar { get; set; }
        public bool MrkMainToolbar { get; set; }
        public bool MrkPensToolbar { get; set; }
        public bool MarkupEnabled { get; private set; }
        public string MarkupMode { get; private set; }
        /// <summary>The last zoom call: FullResolution, Width or Fit.</summary>
        public string Zoom { get; private set; }
        public event _DAutoVueXEvents_ModeChangedEventHandler ModeChanged;

        public string SRC
        {
            get { return src; }
            set { src = value; OnModeChanged(0); Invalidate(); }
        }

        /// <summary>The files sent to the printer so far by any viewer, in order.</summary>
        public static readonly System.Collections.Generic.List<string> Printed = new System.Collections.Generic.List<string>();
        public void PrintIt(bool showDialog) { Printed.Add(src); }
        public void EnableMarkup(bool enable) { MarkupEnabled = enable; Invalidate(); }
        public void SetMarkupMode(string markup) { MarkupMode = markup; OnModeChanged(1); Invalidate(); }
        public void ZoomFullResolution() { Zoom = "FullResolution"; Invalidate(); }
        public void ZoomWidth() { Zoom = "Width"; Invalidate(); }
        public void ZoomFit() { Zoom = "Fit"; Invalidate(); }

        private void OnModeChanged(int mode)
        {
            if (ModeChanged != null) ModeChanged(this, new _DAutoVueXEvents_ModeChangedEvent(mode));
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = "Viewer stand-in\nSRC: " + src + "\nMarkup: " + (MarkupEnabled ? MarkupMode : "off")
                + "\nMarkup toolbars: " + MrkMainToolbar + "\nZoom: " + Zoom;
            e.Graphics.DrawString(text, Font, Brushes.Black, 4, 4);
        }
    }
}

namespace AxAVCOMPAREXLib
{
    public class AxAvCompareX : Control, ISupportInitialize
    {
        private string file1, file2;
        public AxHost.State OcxState { get; set; }
        public string File1 { get { return file1; } set { file1 = value; Invalidate(); } }
        public string File2 { get { return file2; } set { file2 = value; Invalidate(); } }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString("Compare stand-in\nFile1: " + file1 + "\nFile2: " + file2, Font, Brushes.Black, 4, 4);
        }
    }
}
