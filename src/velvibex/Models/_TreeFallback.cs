/*
 * Pairs an xmlfile name with a urlfile, both as text, in the same shape as _TreePresets.
 */
namespace velvibex.Models
{
    public class _TreeFallback
    {
        public string xmlfile { get; set; }
        public string urlfile { get; set; }
    }
}
