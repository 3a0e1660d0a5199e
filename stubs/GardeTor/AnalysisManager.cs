// Plain stand-in for the GardeTor analytics service: it logs each event that the game sends.
using UnityEngine;

namespace GardeTor.Analysis
{
    public class AnalysisManager
    {
        public static AnalysisManager Instance { get; } = new AnalysisManager();

        public void Event(string name, params object[] values) => Debug.Log(("[Analysis] " + name + " " + string.Join(", ", values)).TrimEnd());
    }
}
