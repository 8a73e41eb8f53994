using System.Drawing;
using System.Resources;

namespace MinoTia.aFine.Designers.Properties
{
    /// <summary>
    /// 强类型资源类:显示名称和图标
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("MinoTia.aFine.Designers.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static string FormularDesigner
        {
            get { return ResourceManager.GetString("FormularDesigner"); }
        }

        internal static string SimpDesigner
        {
            get { return ResourceManager.GetString("SimpDesigner"); }
        }

        internal static Icon aFineFormTemplate
        {
            get { return (Icon)ResourceManager.GetObject("aFineFormTemplate"); }
        }

        internal static Icon aFineSimpTemplate
        {
            get { return (Icon)ResourceManager.GetObject("aFineSimpTemplate"); }
        }
    }
}
