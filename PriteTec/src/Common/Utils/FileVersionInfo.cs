using System;

namespace PriteTec.Common.Utils
{
    public static class FileVersionInfo
    {
        /// <summary>
        /// (name, company, version) from the file's version resource: its product name, company
        /// name and file version, null where the file has none.
        /// </summary>
        public static Tuple<string, string, string> GetAppNameAndVersion(string path)
        {
            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            return Tuple.Create(info.ProductName, info.CompanyName, info.FileVersion);
        }
    }
}
