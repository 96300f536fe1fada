using System;
using System.IO;

namespace PriteTec.Common.Utils
{
    public static class FileVersionInfo
    {
        /// <summary>
        /// (name, company, version) from the file's version resource. The name falls back to the
        /// file description and then to the file name; missing values are empty strings.
        /// </summary>
        public static Tuple<string, string, string> GetAppNameAndVersion(string path)
        {
            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            string name = info.ProductName;
            if (string.IsNullOrEmpty(name))
            {
                name = info.FileDescription;
            }
            if (string.IsNullOrEmpty(name))
            {
                name = Path.GetFileNameWithoutExtension(path);
            }
            return Tuple.Create(name, info.CompanyName ?? "", info.FileVersion ?? "");
        }
    }
}
