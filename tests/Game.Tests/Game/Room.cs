/*
 * Builds an INetworkProperties over a dictionary the caller owns: reads and writes go straight to
 * values, and change subscriptions are stored per key in subscribers.
 */
using System;
using System.Collections.Generic;

namespace Game.Tests.Game
{
    // Room properties kept in a dictionary with change subscribers, as the network stand-in would keep them.
    internal static class Room
    {
        public static global::Network.Interfaces.INetworkProperties Properties(bool isMaster, Dictionary<string, object> values,
            Dictionary<string, Action> subscribers = null)
        {
            var properties = Fake.Of<global::Network.Interfaces.INetworkProperties>(out Fake fake);
            fake.Return("LocalPlayerIsMaster", isMaster);
            // A key that was never set reads as null.
            fake.Returns["GetProperty"] = args => values.GetValueOrDefault((string)args[0]);
            fake.Returns["SetProperty"] = args => values[(string)args[0]] = args[1];
            // Only the last callback per key is kept, and without a subscribers dictionary it is
            // dropped; SetProperty never calls it, so a test fires changes itself.
            fake.Returns["SubscribeChangeProperty"] = args => subscribers?[(string)args[0]] = (Action)args[1];
            return properties;
        }
    }
}
