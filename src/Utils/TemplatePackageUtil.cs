/*
 * Two factories that both wrap the given bytes and name in a plain Template without checking
 * either, so form and simple templates differ only in their content.
 */
using MinoTia.DocumentManagement;
using MinoTia.aFine.Templates;

namespace MinoTia.aFine.Utils
{
    public static class TemplatePackageUtil
    {
        /// <summary>
        /// 创建表单模板
        /// </summary>
        public static ITemplate CreateAfmTemplate(byte[] data, string fileName)
        {
            return new Template(data, fileName);
        }

        /// <summary>
        /// 创建简易模板
        /// </summary>
        public static ITemplate CreateSimpTemplate(byte[] data, string fileName)
        {
            return new Template(data, fileName);
        }
    }
}
