using System.Collections.Generic;

namespace FrontEndFlow {
    /// <summary>
    /// One location of the front-end flow: the screen it shows (none when that screen is outside this
    /// code), whether it loads a level, and its transitions by name to target locations.
    /// </summary>
    public class FlowLocation {
        public string _name;
        public string _screen;
        public bool _isLoading;
        public Dictionary<string, string> _transitions;
    }
}
