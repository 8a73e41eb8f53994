// 替身:文档管理宿主程序交给设计器插件的类型,宿主本身不在本项目中。
using System;
using System.Drawing;
using MinoTia.DocumentManagement;

namespace MinoTia.DocumentManagement
{
    /// <summary>
    /// 模板
    /// </summary>
    public interface ITemplate
    {
        string FileName { get; }
        byte[] Data { get; }
    }

    /// <summary>
    /// 宿主的上下文
    /// </summary>
    [Serializable]
    public class DMContext
    {
    }

    public delegate void DesignerDiscardedEventHandler(object sender, DesignerDiscardedEventArgs e);

    public class DesignerDiscardedEventArgs : EventArgs
    {
        public DesignerDiscardedEventArgs(bool discarded)
        {
        }
    }

    /// <summary>
    /// 表单设计器
    /// </summary>
    public interface IFormDesigner
    {
        bool AllowAttach { get; }
        bool AllowNew { get; }
        ITemplate CreateTemplate(byte[] data, string fileName);
        event DesignerDiscardedEventHandler DesignerDiscarded;
        string DisplayName { get; }
        string FilterPattern { get; set; }
        Icon GetIcon(ITemplate template);
        ITemplate GetTemplate();
        Icon Icon { get; }
        void Edit();
        void New();
    }
}

namespace MinoTia.Plugins
{
    /// <summary>
    /// 插件
    /// </summary>
    public interface IPlugin
    {
        string PluginName { get; }
        void Initialize(ITemplate template, DMContext context);
    }
}
