namespace MVC.Interfaces
{
    /// <summary>
    /// Logic side of the pair; it receives the binder through BinderInitialize.
    /// </summary>
    public interface ILogic<TLogicUnit>
    {
        void BinderInitialize(IBinder<TLogicUnit> binder);
    }
}
