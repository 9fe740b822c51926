// Stands in for Zenject's ZenjectException (thrown when a contract can't be resolved).
using System;

namespace Zenject
{
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
