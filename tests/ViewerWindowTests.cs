/*
 * Checks how frmAutoView loads its source file and markup folder into the AxAutoVueX control
 * avWrench. The tests look at which path goes to SRC and MarkupMode, whether the markup toolbar
 * shows, and which zoom the file extension picks. Open sets the inputs before Show so load runs
 * with them, then disposes the form and returns the control, whose properties keep what load set.
 */
using System.IO;
using AxAUTOVUEXLib;
using Xunit;

namespace AutoVue.Tests
{
    public class ViewerWindowTests
    {
        static AxAutoVueX Open(Shared.Tools tools, string source, string markup, int editMode)
        {
            var form = new frmAutoView(ref tools);
            form.SourceFile = source;
            form.MarkupFileLocation = markup;
            form.MarkupEditMode = editMode;
            form.Show();
            var viewer = Helpers.Field<AxAutoVueX>(form, "avWrench");
            form.Dispose();
            return viewer;
        }

        [Fact]
        public void Load_ShowsDocumentWithMarkupAndZoomsByExtension()
        {
            string dir = Helpers.TempDir();
            string doc = Path.Combine(dir, "drawing.Pdf");
            // The mixed-case extension .Pdf still selects the Width zoom. A .dwg file in the next
            // test gets Fit.
            File.WriteAllText(doc, "pdf");
            string markups = Directory.CreateDirectory(Path.Combine(dir, "markups")).FullName;
            // A single markup file in the folder makes MarkupMode that file's path.
            File.WriteAllText(Path.Combine(markups, "one.mrk"), "m");
            var tools = Helpers.NewTools(dir);

            var viewer = Open(tools, doc, markups, 1);

            Assert.Equal(doc, viewer.SRC);
            Assert.True(viewer.MarkupEnabled);
            Assert.Equal(Path.Combine(markups, "one.mrk"), viewer.MarkupMode);
            Assert.True(viewer.MrkMainToolbar);
            Assert.Equal("Width", viewer.Zoom);
            // The status text is set to "Initilising..." and then cleared, in that order.
            Assert.Equal(new[] { "Initilising...", "" }, tools.Messages);
            Assert.Contains("AutoVue.dll/frmAutoView", Shared.CWEIManager.Initialised);
        }

        [Fact]
        public void Load_MarkupFolderWithSeveralFilesAndOtherExtension_PassesFolderAndFits()
        {
            string dir = Helpers.TempDir();
            string doc = Path.Combine(dir, "part.dwg");
            File.WriteAllText(doc, "dwg");
            string markups = Directory.CreateDirectory(Path.Combine(dir, "markups")).FullName;
            File.WriteAllText(Path.Combine(markups, "a.mrk"), "a");
            // Two markup files make MarkupMode the folder itself. Edit mode 0 leaves the markup
            // toolbar off.
            File.WriteAllText(Path.Combine(markups, "b.mrk"), "b");

            var viewer = Open(Helpers.NewTools(dir), doc, markups, 0);

            Assert.Equal(markups, viewer.MarkupMode);
            Assert.False(viewer.MrkMainToolbar);
            Assert.Equal("Fit", viewer.Zoom);
        }

        [Fact]
        public void Load_EmptyOrMissingPaths_LeaveViewerEmptyAndFit()
        {
            string dir = Helpers.TempDir();
            var tools = Helpers.NewTools(dir);
            // An empty path and a missing file are treated the same: SRC stays null, markup is off
            // and the zoom is Fit. The markup folder does not exist either.
            foreach (string source in new[] { "", Path.Combine(dir, "missing.pdf") })
            {
                var viewer = Open(tools, source, Path.Combine(dir, "no-markups"), 0);
                Assert.Null(viewer.SRC);
                Assert.False(viewer.MarkupEnabled);
                Assert.Equal("Fit", viewer.Zoom);
            }
        }
    }
}
