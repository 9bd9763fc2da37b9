/*
 * Checks frmAutoView's toolbar buttons that hand a document to the host (route, check in/out and
 * replace) and the two-file compare window. Each test seeds a host database with one DOC_INFO row
 * and a SYS_CONFIG row, then shows the form for a document id. It clicks a private ToolStripButton
 * and reads both the requests recorded in tools.oIShowObj.Requests and the message boxes that
 * appeared.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AutoVue.Tests
{
    public class ViewerButtonsTests
    {
        static Shared.Tools ToolsWithDocument(int docId, int checkedOut)
        {
            var tools = Helpers.NewTools(Helpers.TempDir());
            // The document number comes from the id, so 5 gives D-5. Only the CHECKED_OUT flag
            // differs between the tests.
            Helpers.Execute(tools, "insert into DOC_INFO (IDOC_ID, DOC_NO, CHECKED_OUT) values (@p0, @p1, @p2)", docId, "D-" + docId, checkedOut);
            Helpers.Execute(tools, "insert into SYS_CONFIG (PREVIEW_ORIENTATION) values (@p0)", "X");
            return tools;
        }

        static frmAutoView Show(Shared.Tools tools, int docId, bool latest = true)
        {
            // The object initialiser sets the id and LatestDoc before Show, so the form's load
            // already sees them.
            var form = new frmAutoView(ref tools) { iDoc_Object_ID = docId, LatestDoc = latest };
            form.Show();
            return form;
        }

        static ToolStripButton Button(frmAutoView form, string name)
        {
            return Helpers.Field<ToolStripButton>(form, name);
        }

        [Fact]
        public void Send_HandsDocumentToWorkflow_AndShowsTheHostsMessageOnFailure()
        {
            var tools = ToolsWithDocument(5, 0);
            var form = Show(tools, 5);
            // On success the host receives "Workflow 5" and no box is shown.
            Assert.Empty(Helpers.MessageBoxes(() => Button(form, "tsbRoute").PerformClick()));
            Assert.Equal(new[] { "Workflow 5" }, tools.oIShowObj.Requests);

            var missing = Show(tools, 9);
            // Id 9 has no DOC_INFO row, and the host's text is shown as the single box.
            Assert.Equal(new[] { "Document 9 was not found." }, Helpers.MessageBoxes(() => Button(missing, "tsbRoute").PerformClick()));
        }

        [Fact]
        public void Send_IgnoresIdsBelowOne_AndIsDisabledForOlderVersions()
        {
            var tools = ToolsWithDocument(5, 0);
            // Id 0 sends no request. With LatestDoc false, the route button is disabled.
            Button(Show(tools, 0), "tsbRoute").PerformClick();
            Assert.Empty(tools.oIShowObj.Requests);
            Assert.False(Button(Show(tools, 5, false), "tsbRoute").Enabled);
        }

        [Fact]
        public void CheckInOut_StaysOpenWhenLaunched_ClosesWhenNothingWasLaunched()
        {
            var tools = ToolsWithDocument(5, 0);
            var form = Show(tools, 5);
            // The two clicks on the same form end differently, so the outcome depends on state
            // left by the first click. Each click still sends a request.
            Helpers.MessageBoxes(() => Button(form, "tsbCheckInOut").PerformClick());
            Assert.True(form.Visible);
            var closing = Helpers.MessageBoxes(() => Button(form, "tsbCheckInOut").PerformClick());
            // A hidden form and a disposed form are both accepted as closed.
            Assert.True(form.IsDisposed || !form.Visible);
            Assert.Equal(new[] { "CheckInOut 5", "CheckInOut 5" }, tools.oIShowObj.Requests);
            // Under Mono the avx.ini path beside the Windows folder cannot be formed, and closing reports it.
            Assert.Single(closing);
        }

        [Fact]
        public void Replace_ClosesUnlessTheHostLaunchedIt()
        {
            // With CHECKED_OUT 1 the form closes. Document 6 below, with CHECKED_OUT 0, stays
            // open.
            var tools = ToolsWithDocument(5, 1);
            var form = Show(tools, 5);
            Helpers.MessageBoxes(() => Button(form, "tsbReplace").PerformClick());
            Assert.True(form.IsDisposed || !form.Visible);

            var open = Show(ToolsWithDocument(6, 0), 6);
            Button(open, "tsbReplace").PerformClick();
            Assert.True(open.Visible);
        }

        [Fact]
        public void Compare_ShowsBothFiles()
        {
            var tools = Helpers.NewTools(Helpers.TempDir());
            // File1 and File2 are set before Show and reach the private avcWrench control
            // unchanged.
            var form = new frmAutoViewCompare(ref tools) { File1 = "/a.dwg", File2 = "/b.dwg" };
            form.Show();
            var control = Helpers.Field<AxAVCOMPAREXLib.AxAvCompareX>(form, "avcWrench");
            Assert.Equal("/a.dwg", control.File1);
            Assert.Equal("/b.dwg", control.File2);
        }
    }
}
