/*
 * Holds one status entry returned by Restore.RestoreFiles; Error marks failure entries.
 */
namespace velvibex.Models
{
    public class _RestoreStatus
    {
        public string SubHeader { get; set; }
        public string Message { get; set; }
        public bool Error { get; set; }
    }
}
