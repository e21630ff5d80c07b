/*
 * Holds install folder, filesname and urlfiles as text, in the same shape as _ContentFiles.
 */
namespace velvibex.Models
{
    public class _DefaultFiles
    {
        public string installfolder { get; set; }
        public string filesname { get; set; }
        public string urlfiles { get; set; }
    }
}
