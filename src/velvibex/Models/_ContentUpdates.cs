/*
 * Holds one content entry with a bool valid flag plus id, name, description and install folder.
 */
namespace velvibex.Models
{
    public class _ContentUpdates
    {
        public bool valid { get; set; }
        public string contentid { get; set; }
        public string contentname { get; set; }
        public string contentdesc { get; set; }
        public string installfolder { get; set; }
    }
}
