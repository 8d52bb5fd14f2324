using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value plots for debugging: a graph holds one or more named series, each keeping its last
/// values (a fixed number of samples per series, oldest dropped first); the colour is not kept.
/// Log writes a graph with a single series, MultiLog one series of a graph with several.
/// </summary>
public static class DebugGraph
{
    public const int SamplesPerSeries = 256;

    public class Series
    {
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
        if (entry.values.Count == SamplesPerSeries)
        {
            entry.values.RemoveAt(0);
        }
        entry.values.Add(value);
    }
}
