using RogueAgents.States;

/// <summary>
/// Runs one state at a time: Update runs the current state's Update, EnterState leaves the current
/// state and enters the next one. A state that enters another state from its own Enter wins: that
/// later state is the one left current.
/// </summary>
public class StateMachine
{
    private State currentState;

    public void Update()
    {
        if (currentState != null)
        {
            currentState.Update();
        }
    }

    /// <summary>
    /// Exits the current state and enters nextState. With reEnter false, entering the state that
    /// is already current does nothing; with true it is exited and entered again.
    /// </summary>
    public void EnterState(State nextState, bool reEnter)
    {
        if (!reEnter && nextState == currentState)
        {
            return;
        }

        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = nextState;
        currentState.Enter();
    }
}
