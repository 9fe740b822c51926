/*
 * Pairs a SKU with the action tied to its purchase.
 */
using System;

namespace PluginWrappers.IAPs.Interfaces
{
    public interface IPurchasedItem
    {
        string SKU { get; set; }
        Action Purchase { get; set; }
    }
}
