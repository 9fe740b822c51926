namespace General.Interfaces
{
    /// <summary>
    /// Serialize and Deserialize work with a string form of the object.
    /// </summary>
    public interface ISerializableObject
    {
        string Serialize();
        void Deserialize(string value);
    }
}
