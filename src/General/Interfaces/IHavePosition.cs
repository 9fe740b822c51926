using UnityEngine;

namespace General.Interfaces
{
    /// <summary>
    /// Read-only position; no setter is part of the contract.
    /// </summary>
    public interface IHavePosition
    {
        Vector3 Position { get; }
    }
}
