namespace Unbounded.Connector
{
    /// <summary>
    /// The login is complete: on its first frame the connector reports it (onFullyConnected), which
    /// takes the player to the main menu.
    /// </summary>
    public class Connected : NetworkConnectorInitialization_States
    {
        private bool reported;

        public Connected(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            reported = false;
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if (!reported)
            {
                reported = true;
                connector.onFullyConnected();
            }
        }
    }
}
