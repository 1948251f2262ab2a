namespace RogueAgents.States
{
    /// <summary>
    /// A state run by a StateMachine: Enter when it becomes current, Update every frame while it is
    /// current, Exit when another state is entered.
    /// </summary>
    public abstract class State
    {
        public abstract void Enter();

        public abstract void Exit();

        public abstract void Update();
    }
}
