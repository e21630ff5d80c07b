/*
 * Holds one seasonal preset as written by the preset inserts. Id is set by hand and PresetNum
 * repeats it as text, while the image fields are plain file names used alongside PresetFolder.
 */
namespace velvibex.Models
{
    public class _Presets
    {
        public int Id { get; set; }
        public string PresetNum { get; set; }
        public string Season { get; set; }
        public string PresetName { get; set; }
        public string PresetDesc { get; set; }
        public string PresetFolder { get; set; }
        public string Hero1 { get; set; }
        public string Hero2 { get; set; }
        public string Hero3 { get; set; }
        public string Hero4 { get; set; }
        public string SliderImage { get; set; }
    }
}
