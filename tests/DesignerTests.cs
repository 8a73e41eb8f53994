/*
 * Unit tests call the two designers directly and check names and icons from resources, template
 * round trips and StreamByte framing. Host tests start HM30.exe under mono as a child process and
 * match its console output, which also carries lines printed by the designer process that the host
 * starts.
 */
using System;
using System.Diagnostics;
using System.IO;
using MinoTia.DocumentManagement;
using MinoTia.Plugins;
using MinoTia.aFine.NamedPipe;
using Xunit;

namespace MinoTia.aFine.Designers.Tests
{
    public class DesignerTests
    {
        [Fact]
        public void DisplayNameAndIconLoadFromResources()
        {
            Assert.Equal("表单设计器", new FormularDesigner().DisplayName);
            Assert.Equal("简易表单设计器", new SimpDesigner().DisplayName);
            // Even with a null template, GetIcon returns the 16-pixel designer icon.
            Assert.Equal(16, new FormularDesigner().GetIcon(null).Width);
            Assert.Equal(16, new SimpDesigner().Icon.Height);
        }

        [Fact]
        public void OpenedTemplateComesBackWithNameAndBytes()
        {
            foreach (IFormDesigner designer in new IFormDesigner[] { new FormularDesigner(), new SimpDesigner() })
            {
                byte[] data = { 1, 2, 3 };
                ((IPlugin)designer).Initialize(designer.CreateTemplate(data, "a.afm"), new DMContext());
                Assert.Equal("a.afm", designer.GetTemplate().FileName);
                Assert.Equal(data, designer.GetTemplate().Data);
            }
        }

        [Fact]
        public void NewOutsideHostMakesBlankTemplateOrKeepsGivenOne()
        {
            FormularDesigner formular = new FormularDesigner();
            // With no template set, New makes a blank one named after the designer with null Data;
            // once Initialize has given a template, New keeps that exact instance.
            formular.New();
            Assert.Equal("FormularTemplate", formular.GetTemplate().FileName);
            Assert.Null(formular.GetTemplate().Data);
            SimpDesigner simp = new SimpDesigner();
            simp.New();
            Assert.Equal("SimpTemplate", simp.GetTemplate().FileName);
            ITemplate given = simp.CreateTemplate(new byte[1], "b.smp");
            simp.Initialize(given, new DMContext());
            simp.New();
            Assert.Same(given, simp.GetTemplate());
        }

        [Fact]
        public void StreamByteReadsBackToBackMessagesWholeAndApart()
        {
            MemoryStream stream = new MemoryStream();
            StreamByte streamByte = new StreamByte(stream);
            streamByte.WriteByte(new byte[] { 1, 2, 3 });
            streamByte.WriteByte(new byte[] { 4 });
            // Rewinding puts both messages end to end, 7 and 5 bytes, and each must come back
            // separately.
            stream.Position = 0;
            byte[] buffer = null;
            streamByte.ReadByte(ref buffer);
            Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
            streamByte.ReadByte(ref buffer);
            Assert.Equal(new byte[] { 4 }, buffer);
            // No prefix bytes are left, so ReadFully gets a zero-byte Read and throws.
            Assert.Throws<EndOfStreamException>(() => streamByte.ReadByte(ref buffer));
        }
    }

    /// <summary>
    /// 在宿主 HM30 中运行,管道名固定,所以这些测试依次运行
    /// </summary>
    public class HostTests
    {
        private static string RunHost(string arguments, string folder = null)
        {
            // Runs HM30.exe through mono in the test output folder unless another folder is given,
            // with stdout captured for the asserts.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "HM30.exe " + arguments);
            startInfo.WorkingDirectory = folder ?? AppDomain.CurrentDomain.BaseDirectory;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            using (Process process = Process.Start(startInfo))
            {
                // A host that hangs gets 30 seconds, then is killed so the test ends.
                if (!process.WaitForExit(30000))
                {
                    process.Kill();
                }
                string output = process.StandardOutput.ReadToEnd();
                // Waits without a timeout so that, after a Kill as well, the process has fully
                // exited before ExitCode is read.
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        [Fact]
        public void EditSendsFileToDesignerAndReportsClose()
        {
            string file = Path.Combine(Path.GetTempPath(), "edit.afm");
            File.WriteAllBytes(file, new byte[5]);
            string output = RunHost("edit " + file);
            // The designer process prints this line, showing the deserialized context type and the
            // 5-byte template it received; EditFormular is the first argument it was started with.
            Assert.Contains("EditFormular: DMContext, template edit.afm, 5 bytes", output);
            Assert.Contains("ProcessExited: exit code 0", output);
            Assert.Contains("DesignerDiscarded", output);
            // The host's last line reports the template read back from the designer after the
            // process exited, still 5 bytes.
            Assert.EndsWith("Template edit.afm, 5 bytes", output.Trim());
        }

        [Fact]
        public void DesignerThatExitsBeforeConnectingEndsTheEdit()
        {
            // Copies every output file into a separate folder so the designer executable can be
            // replaced there without touching the shared output folder.
            string folder = Path.Combine(Path.GetTempPath(), "hm30");
            Directory.CreateDirectory(folder);
            foreach (string path in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(path, Path.Combine(folder, Path.GetFileName(path)), true);
            }
            // 宿主只带一个参数时列出设计器就退出,不连管道
            File.Copy(Path.Combine(folder, "HM30.exe"), Path.Combine(folder, "aFine.ProcessLauncher.exe"), true);
            string file = Path.Combine(folder, "edit.smp");
            File.WriteAllBytes(file, new byte[2]);
            string output = RunHost("edit " + file, folder);
            // Even when the designer never connects, the host must see it exit and finish with the
            // template it opened, still 2 bytes.
            Assert.Contains("ProcessExited: exit code 0", output);
            Assert.EndsWith("Template edit.smp, 2 bytes", output.Trim());
        }

        [Fact]
        public void NewSimpGetsBlankTemplateBack()
        {
            // With new, the host picks the designer whose PluginName equals this argument exactly.
            string output = RunHost("new AFINESIMPTEMPLATE");
            // The designer receives the blank SimpTemplate, whose null or empty Data prints as 0
            // bytes.
            Assert.Contains("NewSimp: DMContext, template SimpTemplate, 0 bytes", output);
            Assert.EndsWith("Template SimpTemplate, 0 bytes", output.Trim());
        }
    }
}
