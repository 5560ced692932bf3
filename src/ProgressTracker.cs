/*
 * Keeps a process-wide progress value for each stream, keyed by the stream's hash code as a
 * string.
 */
using System.Collections.Generic;
using System.IO;

public static class ProgressTracker
{
    private static Dictionary<string, double> m_progress = new Dictionary<string, double>();

    // Returns the stored progress of the given stream, 0 if none is stored
    public static double GetProgress(Stream stream)
    {
        double progress = 0d;

        if (stream != null)
        {
            // Streams with equal hash codes share one slot, and no shown member ever removes an
            // entry.
            string key = stream.GetHashCode().ToString();
            if (m_progress.ContainsKey(key))
                progress = m_progress[key];
        }

        return progress;
    }

    public static void SetProgress(Stream stream, double progress)
    {
        if (stream != null)
        {
            string key = stream.GetHashCode().ToString();
            m_progress[key] = progress;
        }
    }
}
