/*
 * Stack of boolean states whose top is CurrentState. The constructor's initial state sits at the
 * bottom and is never removed: Pop on a single entry returns it unchanged, and CleanUp discards
 * everything above it.
 */
using System.Collections.Generic;
using General.BoolStateQueue.Interfaces;

namespace General.BoolStateQueue.Controllers
{
    public class BoolStateStack : IBoolStateStack
    {
        private readonly Stack<bool> _states;

        public BoolStateStack(bool initialState)
        {
            _states = new Stack<bool>();
            Push(initialState);
        }

        public bool CurrentState { get; private set; }

        public void Push(bool state)
        {
            _states.Push(state);
            CurrentState = state;
        }

        public bool Pop()
        {
            if (_states.Count == 1)
            {
                // Keeps the initial state in place, so pushes and pops that do not pair up cannot
                // empty the stack.
                return _states.Peek();
            }

            _states.Pop();
            CurrentState = _states.Peek();
            return CurrentState;
        }

        public void CleanUp()
        {
            while (_states.Count > 1)
            {
                _states.Pop();
            }

            CurrentState = _states.Peek();
        }
    }
}
