/*
 * Checks that Controller.GetFilePath returns a free path unchanged, then adds (1) or (2) before
 * the extension as earlier names get taken, and that GetBytes returns a file's bytes.
 */
using System.IO;
using Galsator.Common.Helpers;
using Galsator.Common.Utility;
using Xunit;

namespace Galsator.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void GetFilePathFindsTheFirstFreeNameAndGetBytesReadsTheFile()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Global.WorkingPath, "galsator-paths")).FullName;
            // The folder is emptied first because files left from an earlier run would take the
            // names these asserts expect.
            foreach (string file in Directory.GetFiles(directory))
            {
                File.Delete(file);
            }
            string path = Path.Combine(directory, "report.docx");
            Controller controller = new Controller(null);

            // The expected paths are joined with a backslash, whatever separator Path.Combine uses
            // on the running system.
            Assert.Equal(directory + "\\report.docx", controller.GetFilePath(path));
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            Assert.Equal(directory + "\\report(1).docx", controller.GetFilePath(path));
            File.WriteAllText(Path.Combine(directory, "report(1).docx"), "");
            Assert.Equal(directory + "\\report(2).docx", controller.GetFilePath(path));

            Assert.Equal(new byte[] { 1, 2, 3 }, controller.GetBytes(path));
        }
    }
}
