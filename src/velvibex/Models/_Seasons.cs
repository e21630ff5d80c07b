/*
 * Holds one season entry: season, folder, button, urlfile and xmlfile, all as text.
 */
namespace velvibex.Models
{
    public class _Seasons
    {
        public string season { get; set; }
        public string folder { get; set; }
        public string button { get; set; }
        public string urlfile { get; set; }
        public string xmlfile { get; set; }
    }
}
