/*
 * Holds a single Store value as text, like GlobalSettings.Store.
 */
namespace velvibex.Models
{
    public class _Stores
    {
        public string Store { get; set; }
    }
}
