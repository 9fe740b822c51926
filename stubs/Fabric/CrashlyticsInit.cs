// Stands in for the Fabric SDK's Fabric.Internal.Crashlytics.CrashlyticsInit component (Crashlytics' start-up object).
using UnityEngine;

namespace Fabric.Internal.Crashlytics
{
    public class CrashlyticsInit : MonoBehaviour
    {
    }
}
