// 替身:外部表单设计器 aFine.ProcessLauncher.exe。设计器程序本身不重建,
// 这里只经名管道收下上下文和模板,说出收到了什么,再把模板原样交回。
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using MinoTia.DocumentManagement;
using MinoTia.aFine.NamedPipe;

namespace MinoTia.aFine.ProcessLauncher
{
    class Program
    {
        static int Main(string[] args)
        {
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", "testpipe", PipeDirection.InOut);
            pipe.Connect();
            StreamByte reader = new StreamByte(pipe);
            BinaryFormatter bf = new BinaryFormatter();
            byte[] buffercontext = null;
            byte[] buffertemplate = null;
            reader.ReadByte(ref buffercontext);
            reader.ReadByte(ref buffertemplate);
            object context = bf.Deserialize(new MemoryStream(buffercontext));
            ITemplate template = (ITemplate)bf.Deserialize(new MemoryStream(buffertemplate));
            Console.WriteLine("{0}: {1}, template {2}, {3} bytes", args[0], context.GetType().Name, template.FileName, template.Data == null ? 0 : template.Data.Length);
            reader.WriteByte(buffertemplate);
            // 等宿主关闭管道后再退出
            pipe.Read(new byte[1], 0, 1);
            return 0;
        }
    }
}
