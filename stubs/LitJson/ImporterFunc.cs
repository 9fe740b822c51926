// Stands in for LitJson's ImporterFunc delegate (a custom conversion from a JSON value to a .NET type).
namespace LitJson
{
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
