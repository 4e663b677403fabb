using System.Collections.Generic;

namespace FrontEndFlow {
    /// <summary>
    /// The flow as read from Resources/Flow: where it starts, the flow variables' first values and
    /// every location.
    /// </summary>
    public class FlowData {
        public string _startLocation;
        public Dictionary<string, string> _variables;
        public FlowLocation[] _locations;
    }
}
