using System;

namespace velvibex.Functions
{
    public class Folder
    {
        // the program's own folder, without the trailing separator
        public string GetFolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}
