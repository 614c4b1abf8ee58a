/*
 * Template work is handed to an agent that Initialize creates and subscribes to, so Initialize
 * must run before GetTemplates, SaveTemplate or DeleteTemplate, which use the agent. Save and
 * delete return the agent's result directly, while loading finishes later through the agent's
 * event, which this model raises again. ShutDown unsubscribes and drops the agent.
 */
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The print composer's layout templates, read, saved and deleted through the composite
    /// layouts agent; TemplatesLoaded brings the templates with their options and text
    /// attributes.
    /// </summary>
    public class CompositeLayoutEditorModel : BaseModel
    {
        public delegate void TemplatesLoadedHandler(object sender, string errorMsg, WYSIWYGConfigData[] configData);

        public event TemplatesLoadedHandler TemplatesLoaded;

        private UserConfigCompositeLayoutsAgent agent;

        public void Initialize()
        {
            agent = new UserConfigCompositeLayoutsAgent();
            agent.Initialize();
            agent.TemplatesLoaded += OnTemplatesLoaded;
        }

        public override void ShutDown()
        {
            if (agent != null)
            {
                // Detaching first means the agent no longer holds this model's handler once the
                // reference is dropped.
                agent.TemplatesLoaded -= OnTemplatesLoaded;
                agent = null;
            }
            base.ShutDown();
        }

        public void GetTemplates(object sender)
        {
            agent.GetAllTemplates(sender);
        }

        public bool SaveTemplate(object sender, string templateName, string templateXML, bool createNew)
        {
            return agent.SaveTemplate(sender, templateName, templateXML, createNew);
        }

        public bool DeleteTemplate(object sender, string templateName)
        {
            return agent.DeleteTemplate(sender, templateName);
        }

        private void OnTemplatesLoaded(object sender, string errorMsg, WYSIWYGConfigData[] configData)
        {
            // When nothing is subscribed, the loaded templates and message are discarded.
            if (TemplatesLoaded != null)
            {
                // The agent's sender is not passed on; listeners receive this model as sender.
                TemplatesLoaded(this, errorMsg, configData);
            }
        }
    }
}
