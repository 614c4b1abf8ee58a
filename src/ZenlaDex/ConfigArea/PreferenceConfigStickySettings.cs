/*
 * Keeps a list of remembered drawer settings plus splitter and active-drawer fields, and
 * serializes them as one XML string. UpdateDrawer and SetActiveDrawer match entries by TabName and
 * overwrite a matched entry's fields through an XML round trip, so existing list objects keep
 * their identity. A drawer with no match is appended as the passed object itself. GetDrawerByName
 * and SetActiveDrawer(string) match by DrawerName instead.
 */
using ZenlaDex.Xml.Serialization;
using log4net;
using System;
using System.Collections;
using System.Xml.Serialization;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Lets the XML serializer recognize DrawerStickySettings objects stored in the untyped Drawers
    /// ArrayList.
    /// </summary>
    [XmlInclude(typeof(DrawerStickySettings))]
    public class PreferenceConfigStickySettings
    {
		private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigStickySettings));
		public ArrayList Drawers = new ArrayList();
		public string ActiveDrawerName = "";
		public int SplitterPosition = -1;

		/// <summary>
		/// An active drawer is handed to SetActiveDrawer, which also clears the other entries. An
		/// inactive drawer only replaces the first entry with the same TabName, or is added if none
		/// matches. Example: with entries for tabs "x" and "y", an inactive drawer for tab "z"
		/// becomes a third entry.
		/// </summary>
		public void UpdateDrawer(DrawerStickySettings drawer)
		{
            bool isCreateNewDrawer = true;

			if (drawer.Active)
			{
				SetActiveDrawer(drawer);
			}
			else
			{
				foreach (DrawerStickySettings iDrawer in Drawers)
				{
					if (iDrawer.TabName == drawer.TabName)
					{
						iDrawer.FromXmlString(drawer.ToXmlString());
                        isCreateNewDrawer = false;
						break;
					}
				}

                if (isCreateNewDrawer)
                {
                    log.Debug("UpdateDrawer(DrawerStickySettings) New drawer added. drawer(New Drawer)=" + drawer.ToXmlString());

                    Drawers.Add(drawer);
                }
			}
		}

		public DrawerStickySettings GetActiveDrawer()
		{
			DrawerStickySettings activeDrawer = null;
			foreach (DrawerStickySettings aDawer in Drawers)
			{
				if (aDawer.Active)
					{					activeDrawer = aDawer;					break;
				}
			}

			return activeDrawer;
		}

		public DrawerStickySettings GetDrawerByName(string drawerName)
		{
			DrawerStickySettings drawer = null;
			foreach (DrawerStickySettings aDawer in Drawers)
			{
				if (aDawer.DrawerName == drawerName)
				{
					drawer = aDawer;
					break;
				}
			}

			return drawer;
		}

	    /// <summary>
	    /// Every entry with a matching TabName receives the copy, and every other entry is marked
	    /// inactive. The passed object itself is also set Active.
	    /// </summary>
	    public void SetActiveDrawer(DrawerStickySettings activeDrawer)
	    {
		    bool isCreateNewDrawer = true;
			foreach (DrawerStickySettings aDawer in Drawers)
			{
				if (aDawer.TabName == activeDrawer.TabName)
				{					activeDrawer.Active = true;					aDawer.FromXmlString(activeDrawer.ToXmlString());
                    isCreateNewDrawer = false;
				}
				else
				{
					aDawer.Active = false;
				}
			}

		    if (isCreateNewDrawer)
		    {
				log.Debug("SetActiveDrawer(DrawerStickySettings) New drawer added. activeDrawer(New Drawer)=" + activeDrawer.ToXmlString());

				activeDrawer.Active = true;
				Drawers.Add(activeDrawer);
		    }
	    }

		/// <summary>
		/// If no entry has this DrawerName, all entries end up inactive.
		/// </summary>
		public void SetActiveDrawer(string drawerName)
		{
			foreach (DrawerStickySettings aDawer in Drawers)
			{
				aDawer.Active = (aDawer.DrawerName == drawerName);
			}
		}

		public string ToXmlString()
		{			
			try
			{
				return SerializationHelper.ToXml(this);
			}
			catch (Exception e)
			{
				log.Error(
					string.Format("{0} Error serializing PreferenceConfigStickySettings.", "ToXmlString(): "), e);
			}

			return string.Empty;
		}

		/// <summary>
		/// Replaces the whole Drawers list with the parsed one rather than merging.
		/// </summary>
		public void FromXmlString(string xmlString)
		{
			if (string.IsNullOrEmpty(xmlString))
				return;

			try
			{
				var deserialized = SerializationHelper.FromXml(typeof(PreferenceConfigStickySettings), xmlString) as PreferenceConfigStickySettings;

				if (deserialized == null)
					return;

				this.Drawers = deserialized.Drawers;
				this.ActiveDrawerName = deserialized.ActiveDrawerName;
				this.SplitterPosition = deserialized.SplitterPosition;
			}
			catch (Exception e)
			{
				log.Error(
					string.Format("{0} Error Deserializing from string.", "FromXmlString(): "), e);
			}
		}
	}
}
