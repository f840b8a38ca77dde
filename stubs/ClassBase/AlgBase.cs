// Stands in for AlgBase of the host vision program's SDK (ClassBase): the base of a plug-in's
// settings, with the per-region display switches the host keeps for the result picture.
using System;
using System.Collections.Generic;

namespace ClassBase
{
    [Serializable]
    public class AlgBase
    {
        /// <summary>Display switch per region name; a name without a switch is shown.</summary>
        public RegionSwitches ShowRegion { get; } = new RegionSwitches();
    }

    [Serializable]
    public class RegionSwitches
    {
        private readonly Dictionary<string, bool> switches = new Dictionary<string, bool>();

        public bool this[string name]
        {
            get { return !switches.TryGetValue(name ?? string.Empty, out bool shown) || shown; }
            set { switches[name ?? string.Empty] = value; }
        }
    }
}
