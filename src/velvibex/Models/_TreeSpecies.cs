/*
 * Pairs an xmlfile name with a urlfile, both as text, in the same shape as _TreeFallback.
 */
namespace velvibex.Models
{
    public class _TreeSpecies
    {
        public string xmlfile { get; set; }
        public string urlfile { get; set; }
    }
}
