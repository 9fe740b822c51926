namespace MVC.Interfaces
{
    /// <summary>
    /// View side of the pair; it receives the binder through BinderInitialize.
    /// </summary>
    public interface IView<TLogicUnit>
    {
        void BinderInitialize(IBinder<TLogicUnit> binder);
    }
}
