/*
 * Holds a single Demo value as text, unlike the bool GlobalSettings.Demo.
 */
namespace velvibex.Models
{
    public class _DemoVersion
    {
        public string Demo { get; set; }
    }
}
