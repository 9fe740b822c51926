// Stands in for the Fabric SDK's Fabric.Internal.FabricInit component (Fabric's start-up object in the scene).
using UnityEngine;

namespace Fabric.Internal
{
    public class FabricInit : MonoBehaviour
    {
    }
}
