/*
 * Holds a content file entry: install folder, filesname and urlfiles, all as text.
 */
namespace velvibex.Models
{
    public class _ContentFiles
    {
        public string installfolder { get; set; }
        public string filesname { get; set; }
        public string urlfiles { get; set; }
    }
}
