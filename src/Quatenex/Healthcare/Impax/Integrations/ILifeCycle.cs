namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// The host calls Initialize before any other member. Its factory must be kept, because it is
    /// the only source of the other interfaces.
    /// </summary>
    public interface ILifeCycle
    {
        /// <summary>
        /// Called when Impax is starting the view
        /// </summary>
        /// <param name="interfaceFactory">
        /// The factory that first returns the context, then the specified interfaces
        /// </param>
        void Initialize(IInterfaceFactory interfaceFactory);
        
        /// <summary>
        /// Called when Impax is closing down
        /// </summary>
        void Shutdown();
        
        /// <summary>
        /// Called when the view needs to be made visible
        /// </summary>
        void Show();
        
        /// <summary>
        /// Called when the view needs to be hidden
        /// </summary>
        void Hide();
        
        /// <summary>
        /// Called when the session is obtained
        /// </summary>
        /// <param name="launchingMonitor">
        /// 0 : the first monitor as defined in the Windows interface
        /// 1 : the second monitor
        /// </param>
        void StartSession(int launchingMonitor);

        /// <summary>
        /// Called when the session is unavailable from Impax
        /// </summary>
        /// <param name="reason">
        /// A indication fo the reason why the session has ended
        /// </param>
        void EndSession(string reason);
    }
}
