using System;

namespace Network.Interfaces
{
    /// <summary>
    /// Pairs a value getter with a setter that also gets the time the value was sent.
    /// </summary>
    public class SyncHandler
    {
        private readonly Func<object> _getValue;
        private readonly Action<object, double> _setValue;

        public SyncHandler(Func<object> getValue, Action<object, double> setValue)
        {
            _getValue = getValue;
            _setValue = setValue;
        }

        public object GetValue()
        {
            return _getValue();
        }

        public void SetValue(object value, double timestamp)
        {
            _setValue(value, timestamp);
        }
    }
}
