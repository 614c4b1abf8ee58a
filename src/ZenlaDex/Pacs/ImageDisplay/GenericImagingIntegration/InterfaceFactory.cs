/*
 * Maps a full interface name string to an implementation object, passing each one the plugin id
 * the factory was built with. Every call creates a new object, except for export: that object is
 * created on first request and then shared, so CleanUp can later cancel the one instance that
 * callers were given. Any other name throws NotSupportedException.
 */
using System;
using Quatenex.Healthcare.Impax.Integrations;
using Quatenex.Healthcare.Impax.Integrations.Imaging;
using ZenlaDex.Instrumentation;
using ZenlaDex.Framework;



namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    public class InterfaceFactory : IInterfaceFactory
    {
        #region [Constructors]

        public InterfaceFactory(string pluginId)
        {
            this.pluginId = pluginId;
        }

        #endregion

        #region [Methods]

        /// <summary>
        /// The match is exact and case-sensitive. A null name matches no case label and falls
        /// through to default, where it concatenates as an empty string in the message.
        /// </summary>
        public object GetInstance(string interfaceName)
        {
            switch (interfaceName)
            {
                case ("Quatenex.Healthcare.Impax.Integrations.Imaging.IImageSelection"):
                    {
                        return new ImageSelectionImpl(pluginId);
                    }
                
                case ("Quatenex.Healthcare.Impax.Integrations.IExport"):
                    {
                        // This is lazy creation. Later requests return the cached object instead
                        // of a new one, so all export callers share one instance.
                        if (exportImpl == null)
                        {
                            this.exportImpl = new ExportImpl(pluginId);
                        }

                        return this.exportImpl;
                    }

                case ("Quatenex.Healthcare.Impax.Integrations.IImport"):
                    {
                        return new ImportImpl(pluginId);
                    }

                case ("Quatenex.Healthcare.Impax.Integrations.IState"):
                    {
                        return new ImplementationState(pluginId, StationInformation.Instance);
                    }

                case ("Quatenex.Healthcare.Impax.Integrations.ILogger"):
                    {
                        return new GIILogger(pluginId);
                    }


                default:
                    {
                        string msg;
                        msg = "An unsupported interface Name of value: " + interfaceName + " provided to the call.";
                        throw new NotSupportedException(msg);
                    }
            }
        }

        /// <summary>
        /// This acts only if export was ever requested. The reference is kept after Cancel, so a
        /// later export request returns that same object.
        /// </summary>
        public void CleanUp()
        {
            if (this.exportImpl != null)
            {
                this.exportImpl.Cancel();
            }
        }

        #endregion

        #region [Fields]

        /// <summary>
        /// This stays null until the first export request, which fills it. CleanUp checks it for
        /// null before use.
        /// </summary>
        private IExport exportImpl = null;
        private readonly string pluginId;

        #endregion
    }
}
