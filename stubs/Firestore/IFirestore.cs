// Stands in for the Firestore plugin's namespace Firestore.Interfaces, which GameModeStateSurvival imports
// (`using Firestore.Interfaces;`) without using anything from it; this marker only makes the namespace exist.
namespace Firestore.Interfaces
{
    public interface IFirestore
    {
    }
}
