/*
 * Holds Valid and ServerID, both as text, not as a bool.
 */
namespace velvibex.Models
{
    public class _UserProfile
    {
        public string Valid { get; set; }
        public string ServerID { get; set; }
    }
}
