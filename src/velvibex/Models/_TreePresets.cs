/*
 * Pairs an xmlfile name with a urlfile, both as text, in the same shape as _TreeSpecies.
 */
namespace velvibex.Models
{
    public class _TreePresets
    {
        public string xmlfile { get; set; }
        public string urlfile { get; set; }
    }
}
