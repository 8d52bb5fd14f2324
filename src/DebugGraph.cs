using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value plots for debugging: a graph holds one or more named series, each keeping its last
/// values (a fixed number of samples per series, oldest dropped first) and a colour.
/// Log writes a graph with a single series, MultiLog one series of a graph with several.
/// </summary>
public static class DebugGraph
{
    public const int SamplesPerSeries = 256;

    public class Series
    {
        public Color color;
        public readonly List<float> values = new List<float>(SamplesPerSeries);
    }

    private static readonly Dictionary<string, Dictionary<string, Series>> s_graphs = new Dictionary<string, Dictionary<string, Series>>();

    public static void Log(string name, float value, Color color)
    {
        MultiLog(name, color, value, name);
    }

    public static void MultiLog(string graph, Color color, float value, string series)
    {
        Dictionary<string, Series> graphSeries;
        if (!s_graphs.TryGetValue(graph, out graphSeries))
        {
            graphSeries = new Dictionary<string, Series>();
            s_graphs.Add(graph, graphSeries);
        }
        Series entry;
        if (!graphSeries.TryGetValue(series, out entry))
        {
            entry = new Series();
            graphSeries.Add(series, entry);
        }
        entry.color = color;
        if (entry.values.Count == SamplesPerSeries)
        {
            entry.values.RemoveAt(0);
        }
        entry.values.Add(value);
    }

    /// <summary>
    /// The kept values of one series of a graph, oldest first, or null when it was never logged.
    /// </summary>
    public static Series GetSeries(string graph, string series)
    {
        Dictionary<string, Series> graphSeries;
        Series entry;
        if (s_graphs.TryGetValue(graph, out graphSeries) && graphSeries.TryGetValue(series, out entry))
        {
            return entry;
        }
        return null;
    }
}
