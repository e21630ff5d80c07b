/*
 * Holds a build number, beta flag, beta code and download URL, all as text, like the matching
 * GlobalSettings strings.
 */
namespace velvibex.Models
{
    public class _ProductUpdate
    {
        public string CurrentBuildNum { get; set; }
        public string Beta { get; set; }
        public string BetaCode { get; set; }
        public string DownloadUrl { get; set; }
    }
}
