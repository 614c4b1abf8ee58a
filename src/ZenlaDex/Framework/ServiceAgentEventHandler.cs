/*
 * Handler signature for service agent events, taking a sender and event arguments.
 */
namespace ZenlaDex.Framework
{
    public delegate void ServiceAgentEventHandler( object sender , ServiceAgentEventArgs e );

}
