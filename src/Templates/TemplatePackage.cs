/*
 * Holds the template and host context given by Initialize, and writes the template's bytes out as
 * a file in the temp folder. Initialize must come first, or Expand throws on the null template.
 */
using System.IO;
using MinoTia.DocumentManagement;

namespace MinoTia.aFine.Templates
{
    /// <summary>
    /// 模板包
    /// </summary>
    public class TemplatePackage
    {
        private ITemplate template;
        private DMContext context;

        public void Initialize(ITemplate template, DMContext context)
        {
            this.template = template;
            this.context = context;
        }

        /// <summary>
        /// 把模板数据展开到临时目录中以模板命名的工作文件
        /// </summary>
        public void Expand()
        {
            // GetFileName drops any folder part, so "x/a.afm" becomes a.afm in the temp folder,
            // replacing an existing file of that name; null Data writes an empty file.
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), Path.GetFileName(template.FileName)), template.Data ?? new byte[0]);
        }
    }

    public class FormularPackage : TemplatePackage
    {
    }

    public class SimpPackage : TemplatePackage
    {
    }

    public static class TemplatePackageService
    {
        /// <summary>
        /// 当前的模板包
        /// </summary>
        public static TemplatePackage ActiveTemplatePackage { get; set; }
    }
}
