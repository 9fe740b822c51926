namespace GameCore.Login.Interfaces
{
	/// <summary>
	/// TRegion is constrained to value types, for example an enum of regions.
	/// </summary>
	public interface ISelectRegionController<TRegion> where TRegion : struct
	{
	}
}
