using System.Linq;
using System.Text.RegularExpressions;

namespace velvibex.Functions
{
    public class Validate
    {
        // the text trimmed and without control characters
        public string StringCleaner(string sText)
        {
            if (sText == null)
            {
                return "";
            }
            return new string(sText.Where(c => !char.IsControl(c)).ToArray()).Trim();
        }

        // true when the text is empty or blank
        public bool ValidateEmptyString(string sText)
        {
            return string.IsNullOrWhiteSpace(sText);
        }

        public bool ValidateEmail(string sEmail)
        {
            return Regex.IsMatch(sEmail ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
