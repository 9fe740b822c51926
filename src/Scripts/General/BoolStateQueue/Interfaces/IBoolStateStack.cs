namespace General.BoolStateQueue.Interfaces
{
    public interface IBoolStateStack
    {
        bool CurrentState { get; }

        void Push(bool state);
        bool Pop();
        void CleanUp();
    }
}
