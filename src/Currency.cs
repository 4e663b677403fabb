namespace GameDefines {
    /// <summary>
    /// One of the player's currencies: added to freely, taken from only when there is enough.
    /// </summary>
    public class Currency {
        private int _value;

        public Currency(int startValue) {
            _value = startValue;
        }

        public int _displayValue { get { return _value; } }

        public void AddToCurrency(int amount) {
            _value += amount;
        }

        /// <summary>Takes the amount and returns true, or leaves the currency as it is and returns false when it is short.</summary>
        public bool SubtractFromCurrency(int amount) {
            if (amount > _value) {
                return false;
            }
            _value -= amount;
            return true;
        }
    }
}
