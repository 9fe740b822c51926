// Stands in for ExitGames.Client.Photon.Hashtable (Photon's property table: enumerates DictionaryEntry, string/byte keys).
namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Hashtable
    {
    }
}
