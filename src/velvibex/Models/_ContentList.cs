/*
 * Holds one content entry as text: id, name, description, install folder, totalcount, useraction
 * and image URL. Even the count is text.
 */
namespace velvibex.Models
{
    public class _ContentList
    {
        public string contentid { get; set; }
        public string contentname { get; set; }
        public string contentdesc { get; set; }
        public string installfolder { get; set; }
        public string totalcount { get; set; }
        public string useraction { get; set; }
        public string imgurl { get; set; }
    }
}
