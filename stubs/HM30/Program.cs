// 替身:文档管理宿主程序 HM30。宿主本身不重建,这里只创建两个设计器插件,
// 从命令行替宿主列出、新建和编辑模板,并报告设计器关闭的事件。
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MinoTia.DocumentManagement;
using MinoTia.Plugins;
using MinoTia.aFine.Designers;

namespace MinoTia.DocumentManagement.Host
{
    class Program
    {
        private static ManualResetEvent exited = new ManualResetEvent(false);
        private static ManualResetEvent discarded = new ManualResetEvent(false);

        static int Main(string[] args)
        {
            IFormDesigner[] designers = { new FormularDesigner(), new SimpDesigner() };
            if (args.Length < 2)
            {
                foreach (IFormDesigner designer in designers)
                {
                    Console.WriteLine("{0}: {1}, {2}, AllowNew {3}, AllowAttach {4}, icon {5}x{6}", ((IPlugin)designer).PluginName, designer.DisplayName,
                        designer.FilterPattern, designer.AllowNew, designer.AllowAttach, designer.Icon.Width, designer.Icon.Height);
                }
                return 0;
            }
            IFormDesigner chosen = null;
            foreach (IFormDesigner designer in designers)
            {
                if (args[0] == "new" ? ((IPlugin)designer).PluginName == args[1]
                    : string.Equals(Path.GetExtension(designer.FilterPattern), Path.GetExtension(args[1]), StringComparison.OrdinalIgnoreCase))
                {
                    chosen = designer;
                }
            }
            if (chosen == null)
            {
                Console.WriteLine("No designer takes {0}", args[1]);
                return 1;
            }
            ITemplate template = args[0] == "new" ? null : chosen.CreateTemplate(File.ReadAllBytes(args[1]), Path.GetFileName(args[1]));
            FormularDesigner.ProcessExited += OnProcessExited;
            SimpDesigner.ProcessExited += OnProcessExited;
            chosen.DesignerDiscarded += delegate
            {
                Console.WriteLine("DesignerDiscarded");
                discarded.Set();
            };
            ((IPlugin)chosen).Initialize(template, new DMContext());
            if (args[0] == "new")
            {
                chosen.New();
            }
            else
            {
                chosen.Edit();
            }
            exited.WaitOne();
            // DesignerDiscarded 紧跟在 ProcessExited 之后,退出码为 3 时没有
            discarded.WaitOne(1000);
            template = chosen.GetTemplate();
            Console.WriteLine("Template {0}, {1} bytes", template.FileName, template.Data == null ? 0 : template.Data.Length);
            return 0;
        }

        private static void OnProcessExited(object sender, EventArgs e)
        {
            Console.WriteLine("ProcessExited: exit code {0}", ((Process)sender).ExitCode);
            exited.Set();
        }
    }
}
