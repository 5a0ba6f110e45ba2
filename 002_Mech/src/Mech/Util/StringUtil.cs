/*
 * Extension and static helpers for text: case changes, character filtering, byte-to-megabyte
 * strings, comma joining and a day, hour, minute and second duration format.
 */
using System.Linq;
using System.Text;

namespace Mech.Util
{
    public static class StringUtil
    {
        public static string UpperCaseFirstCharacter(this string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Lowercases everything after the first character, so "hELLO wORLD" becomes "Hello
                // world"; null and empty input are returned unchanged.
                return string.Format("{0}{1}", text.Substring(0, 1).ToUpper(), text.Substring(1).ToLower());
            }

            return text;
        }

        //day, hours, minutes, seconds
        public static string FormatDHMS(long timeSpanInMs, bool showFull = false)
        {
            //hi-lo
            int totalSeconds = (int)(timeSpanInMs / 1000);
            // Example: 90,061,000 ms gives 90,061 s, which splits into 1 s, 1 min, 1 h and 1 day.
            int seconds = totalSeconds % 60;
            int totalMinutes = totalSeconds / 60;
            int minutes = totalMinutes % 60;
            int totalHours = totalMinutes / 60;
            int hours = totalHours % 24;
            int days = totalHours / 24;

            string text = string.Empty;

            //get days
            if (days > 0)
            {
                text = days.ToString() + "d ";
            }

            //get hours
            if (hours > 0 || text.Length > 0)
            {
                text += hours.ToString("00") + "h ";
            }
            
            //get minutes
            if (minutes > 0 || text.Length > 0)
            {
                // Once days are shown, minutes appear only with showFull.
                if (days == 0 || showFull)
                {
                    text += minutes.ToString("00") + "m ";
                }
            }

            //get seconds
            if ((days == 0 && hours == 0) || showFull)
            {
                // Seconds appear only for spans under an hour or with showFull: 65,000 ms gives
                // "01m 05s", while 90,061,000 ms gives "1d 01h " with a trailing space, or "1d 01h
                // 01m 01s" with showFull.
                text += seconds.ToString("00") + "s";
            }

            return text;
        }

        public static string RemoveSpaces(this string text)
        {
            return text.Replace(" ", string.Empty);
        }

        public static string UpperUnderScore(this string text)
        {
            return text.Replace(' ', '_').ToUpper();
        }

        public static string RemoveAllButLettersAndUnderscores(this string phrase)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in phrase)
            {
                // Keeps ASCII digits as well as ASCII letters and underscores; every other
                // character, including spaces and accented letters, is dropped.
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_')
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
        
        #region Profiling Helpers

        private const float BYTES_PER_MEGABYTE = 1048576f;

        public static string BytesToMegaBytesString(this long memoryInBytes)
        {
            // Divides by 1,048,576 as a float and keeps two decimals, so 1,572,864 bytes gives
            // "1.50".
            return string.Format("{0:0.00}", memoryInBytes / BYTES_PER_MEGABYTE);
        }

        public static string BytesToMegaBytesString(this uint memoryInBytes)
        {
            return string.Format("{0:0.00}", memoryInBytes / BYTES_PER_MEGABYTE);
        }
        #endregion

        #region Array Helpers
        public static string ToCommaSeparatedString(this object[] objects)
        {
            string toReturn = string.Empty;

            foreach (object o in objects)
            {
                // Each element gets a comma after it, so {1, 2} gives "1,2," and an empty array
                // gives an empty string.
                toReturn += o.ToString() + ",";
            }

            return toReturn;
        }
        #endregion
    }
}
