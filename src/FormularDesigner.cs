/*
 * Lets the host create or edit Simp templates by passing them to a separate launcher process over
 * a named pipe. Initialize stores the template and context. New or Edit then, only inside a
 * process named HM30, runs NamedPipeProcess. That method starts aFine.ProcessLauncher.exe with an
 * action word, sends the serialized context and template, and takes back a replacement template.
 * When the launcher ends, myProcess_Exited closes the pipe, raises the static ProcessExited event
 * and may raise DesignerDiscarded depending on the exit code.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.IO.Pipes;
using MinoTia.DocumentManagement;
using MinoTia.Plugins;
using MinoTia.aFine.Templates;
using System.Runtime.Serialization.Formatters.Binary;
using MinoTia.aFine.NamedPipe;
using MinoTia.aFine.Utils;


namespace MinoTia.aFine.Designers
{
    public class FormularDesigner : IFormDesigner, IPlugin
    {
        private const string pluginName = "AFINEFORMULARTEMPLATE";
        private const string pipeName = "testpipe";
        
        private string filterPattern = "*.afm";
        private ITemplate template;
        private DMContext context;
        private TemplatePackage templatePackage;
        private NamedPipeServerStream pipeServer; 

        #region IFormDesigner 成员

        public bool AllowAttach
        {
            get { return false; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public ITemplate CreateTemplate(byte[] data, string fileName)
        {
            return TemplatePackageUtil.CreateAfmTemplate(data, fileName);
        }
        
        private DesignerDiscardedEventHandler designerDiscarded;
        public event DesignerDiscardedEventHandler DesignerDiscarded
        {
            add { designerDiscarded += value; }
            remove { designerDiscarded -= value; }
        }    

        public string DisplayName
        {
            get { return Properties.Resources.FormularDesigner; }
        }

        public string FilterPattern
        {
            get { return filterPattern; }
            set { filterPattern = value; }
        }

        public Icon GetIcon(ITemplate template)
        {
            return this.Icon;
        }

        public ITemplate GetTemplate()
        {
            return template;
        }

        public Icon Icon
        {
            get { return Properties.Resources.aFineFormTemplate; }
        }

        #endregion

        #region IPlugin 成员

        public string PluginName
        {
            get { return pluginName; }
        }        

        #endregion

        #region IPlugin 成员

        public void Initialize(ITemplate template, DMContext context)
        {
            this.template = template;
            this.context = context;
        }

        private void InternalInitialize(ITemplate template)
        {
            templatePackage = new FormularPackage();
            templatePackage.Initialize(template, context);
            TemplatePackageService.ActiveTemplatePackage = templatePackage;
            templatePackage.Expand();
        }
        #endregion

        #region IFormDesigner 成员

        public void Edit()
        {
            if (Process.GetCurrentProcess().ProcessName == "HM30")
            {
                NamedPipeProcess("EditFormular");
            }
        }
        private void NamedPipeProcess(string action)
        {
            this.pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);  

            //将数据序列化成二进制并储存到内存中
            try
            {
                this.StartProcess(action);
                this.pipeServer.WaitForConnection();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new TemplateBinder();
                MemoryStream stream = new MemoryStream();
                bf.Serialize(stream, context);
                byte[] buffercontext = stream.GetBuffer();
                NamedPipe.StreamByte reader = new StreamByte(this.pipeServer);
                reader.WriteByte(buffercontext);
                stream = new MemoryStream();
                bf.Serialize(stream, template);
                byte[] buffertemplate = stream.GetBuffer();
                reader.WriteByte(buffertemplate);
                reader.ReadByte(ref buffertemplate);
                stream = new MemoryStream(buffertemplate);
                this.template = (ITemplate)bf.Deserialize(stream);
            }
            // Catch the IOException that is raised if the pipe is broken
            // or disconnected.
            catch (IOException e)
            {
                Console.WriteLine("ERROR: {0}", e.Message);

            }
            catch (ObjectDisposedException e)
            {
                Console.WriteLine("ERROR: {0}", e.Message);
            }
            finally
            {
                this.pipeServer.Close();
            }
        }
        /// <summary>
        /// 运行外部进程完毕的事件
        /// </summary>
        public static event EventHandler ProcessExited;
        /// <summary>
        /// 启动外部应用程序
        /// </summary>
        /// <param name="arguments">向外部应用程序传递的命令行参数</param>
        private void StartProcess(string arguments)
        {
            try
            {
                File.Copy(@"HM30.exe.config", @"aFine.ProcessLauncher.exe.config", true);
            }
            catch (Exception)
            {
            }
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "aFine.ProcessLauncher.exe";
            startInfo.Arguments = arguments;
            process.StartInfo = startInfo;
            process.EnableRaisingEvents = true;
            process.Exited -= new EventHandler(myProcess_Exited);
            process.Exited += new EventHandler(myProcess_Exited);
            process.Start();
        }
        private void myProcess_Exited(object sender, EventArgs e)
        {
            if (this.pipeServer != null)
            {
                this.pipeServer.Close();
            }
            if (ProcessExited != null)
            {
                ProcessExited(sender, e);
            }
            Process process = (Process)sender;
            if (process.ExitCode == 1)
            {
                if (designerDiscarded != null)
                {
                    designerDiscarded(this, new DesignerDiscardedEventArgs(true));
                }
            }
            else if (process.ExitCode == 2)
            {
                if (designerDiscarded != null)
                {
                    designerDiscarded(this, new DesignerDiscardedEventArgs(true));
                }
            }
            else if (process.ExitCode == 3)
            {
            }
            else if (process.ExitCode == 0)
            {
                if (designerDiscarded != null)
                {
                    designerDiscarded(this, new DesignerDiscardedEventArgs(true));
                }
            }
        }
        /// <summary>
        /// 从名管道获取模板
        /// </summary>
        private static ITemplate GetPipeTemplate()
        {
            // Connect to the pipe or wait until the pipe is available.
            NamedPipeClientStream pipeClient = new NamedPipeClientStream(".",
                "testpipetemplate", PipeDirection.InOut,
                PipeOptions.None, System.Security.Principal.TokenImpersonationLevel.Impersonation);
            pipeClient.Connect(10000);
            pipeClient.ReadMode = System.IO.Pipes.PipeTransmissionMode.Byte;


            NamedPipe.StreamByte reader = new NamedPipe.StreamByte(pipeClient);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new TemplateBinder();
            byte[] buffertemplate = null;
            reader.ReadByte(ref buffertemplate);
            MemoryStream stream = new MemoryStream(buffertemplate);
            return (ITemplate)bf.Deserialize(stream);
        }        

        public void New()
        {
            if (template == null) { template = this.CreateTemplate(null, "FormularTemplate"); }        
            if (Process.GetCurrentProcess().ProcessName == "HM30")
            {
                NamedPipeProcess("NewFormular");
            }            
        }

        #endregion
    }
}
