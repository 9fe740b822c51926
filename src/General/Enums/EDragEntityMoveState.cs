namespace General.Enums
{
    /// <summary>
    /// Movement modes passed to an IDragEntity through SetMoveState.
    /// </summary>
    public enum EDragEntityMoveState
    {
        Stop,
        Drag,
        Scroll,
        FreeScroll
    }
}
