/*
 * Static lookup values set once, in the static constructor, before first use: five labels, a
 * source and a target name, and a nine-entry replacement map.
 */
using System.Collections.Generic;

internal static class ResourceTable
{
    internal static string[] LabelNames;
    internal static string SourceName;
    internal static Dictionary<string, string> ReplacementMap;
    internal static string TargetName;

    static ResourceTable()
    {
        LabelNames = new string[] { "", "", "", "", "" };
        SourceName = "";
        TargetName = "";

        // The map is filled completely before it is published to ReplacementMap, and Add throws on
        // a repeated key, so every key must be unique.
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("key1", "");
        map.Add("key2", "");
        map.Add("key3", "");
        map.Add("key4", "");
        map.Add("key5", "");
        map.Add("key6", "");
        map.Add("key7", "");
        map.Add("key8", "");
        map.Add("key9", "");
        ReplacementMap = map;
    }
}
