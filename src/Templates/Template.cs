/*
 * Serializable pair of a file name and raw bytes in which a template travels through
 * serialization; Data is kept exactly as given, null included.
 */
using System;
using MinoTia.DocumentManagement;

namespace MinoTia.aFine.Templates
{
    /// <summary>
    /// 模板:文件名和数据,新建的模板没有数据
    /// </summary>
    [Serializable]
    public class Template : ITemplate
    {
        private string fileName;
        private byte[] data;

        public Template(byte[] data, string fileName)
        {
            this.data = data;
            this.fileName = fileName;
        }

        public string FileName
        {
            get { return fileName; }
        }

        public byte[] Data
        {
            get { return data; }
        }
    }
}
