namespace Octopede
{
    /// <summary>
    /// Scores are amounts of data, in bytes
    /// </summary>
    public static class Score
    {
        /// <summary>
        /// Each unit is 1024 times the one before, in this order.
        /// </summary>
        static string[] s_Units = { "bytes", "KB", "MB", "GB" };

        /// <summary>
        /// Shows a score as an amount of data: bytes, KB, MB or GB (41943040 is "40 MB")
        /// </summary>
        /// <param name="value">The score in bytes</param>
        /// <param name="decimals">Show two decimal places instead of whole units</param>
        public static string ScoreValueAsBytes(float value, bool decimals)
        {
            int unit = 0;
            // Stops at GB, so 2 TB (2199023255552) shows as "2048 GB".
            while (value >= 1024 && unit < s_Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }

            if (decimals)
                return value.ToString("0.00") + " " + s_Units[unit];
            // Truncates, so 2047 bytes is "1 KB".
            return ((int)value).ToString() + " " + s_Units[unit];
        }
    }
}
