namespace Unbounded.Connector
{
    /// <summary>
    /// Idle: the connector waits here without doing anything until it is entered into another
    /// state from outside.
    /// </summary>
    public class Waiting : NetworkConnectorInitialization_States
    {
        public Waiting(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
}
