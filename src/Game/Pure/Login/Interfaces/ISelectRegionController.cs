namespace GameCore.Login.Interfaces
{
	public interface ISelectRegionController<TRegion> where TRegion : struct
	{
		TRegion SelectedRegion { get; }

		void InitializeRegions(TRegion[] regions, TRegion currentRegion);
	}
}
