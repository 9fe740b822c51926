/*
 * Lists the logic units that IProgressBarController is keyed by.
 */
namespace GameCore.Loading.ProgressBar.Enums
{
    public enum EProgressBarLogicUnit
    {
        SetProgressValue, StartLoading
    }
}
