/*
 * Writes an XML description of one volume of a multi-disc export to a file. CreateXml picks the
 * volume from the RootNode given at construction and fills the disc-info root with counts,
 * creator, contact and optional viewer details. It then lets the volume write its own data, and
 * under events lists the studies and series it shares with other volumes. CreateNode and
 * AddAttributes work on the doc field, so they rely on CreateXml having created it first; each
 * CreateXml call replaces that document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Security.Principal;

using ZenlaDex.Pacs.Data.Http;


namespace ZenlaDex.CDDlg
{
    public class XmlDiscInfo
    {
        /// <summary>
        /// These are the depths passed to NodeUtil.Collect to gather study and series nodes.
        /// </summary>
        private const int StudyLevel = 2;
        private const int SeriesLevel = 3;

        private XmlDocument doc;
        private RootNode cdData;

        public XmlDiscInfo(RootNode cdDataIn)
        {
            this.cdData = cdDataIn;
        }

        public void CreateXml(string filePath, int nodeNumber, int numberOfDiscs, int discNumber, MediaExportPrepareVolumesParameters request)
        {
            // nodeNumber is 1-based, hence the -1. A child that is not a VolumeNode throws
            // InvalidCastException.
            VolumeNode thisNode = (VolumeNode)cdData.ChildAt(nodeNumber - 1);
            // maxDiscNumber counts every volume in the tree, while numberOfDiscs and discNumber
            // are written exactly as the caller passes them.
            int maxDiscNumber = cdData.ChildCount();
            doc = new XmlDocument();
            doc.Load(new System.IO.StringReader("<disc-info/>"));
            XmlNode discInfo = doc.DocumentElement;

            XmlNode node = discInfo;

            AddAttributes(node,
                new string[] { "index", "total", "number-of-images", "size-of-images" },
                new string[] { discNumber.ToString(), numberOfDiscs.ToString(), NodeUtil.ObjectCount(thisNode).ToString(), thisNode.Size().ToString() }
            );

            // creator info
            DateTime now = System.DateTime.Now;
            // The date uses a fixed day, full month name and year pattern, followed by the current
            // culture's short time pattern.
            string dateStr = now.ToString("dd MMMM yyyy, ") + now.ToString("t");

            node = this.CreateNode(discInfo, "creator");
            // The user is the Windows account running the process. Empty or null site, department
            // or contact values are left out by AddAttributes.
            this.AddAttributes(node,
                new string[] { "user", "date", "site", "department" },
                new string[] { WindowsIdentity.GetCurrent().Name, dateStr, request.SiteName, request.DepartmentName }
            );

            node = this.CreateNode(discInfo, "clinical-contact");
            this.AddAttributes(node,
                new string[] { "name", "contact" },
                new string[] { request.ClinicalContact, request.ClinicalPhoneEmail }
            );

            node = this.CreateNode(discInfo, "technical-contact");
            this.AddAttributes(node,
                new string[] { "name", "contact" },
                new string[] { request.TechnicalContact, request.TechnicalPhoneEmail }
            );

            // The viewer element is written only when the request includes the viewer, and its
            // values are fixed.
            if (request.IncludeViewer)
            {
                node = this.CreateNode(discInfo, "media-viewer");
                this.AddAttributes(node,
                    new string[] { "vendor", "version", "executable", "help-page" },
                    new string[] { "Quatenex Healthcare", "6.4", "bin/cdviewer.exe", "help/index.htm" }
                );
            }

            // Data node
            node = thisNode.ToXml(discInfo);

            // Event node
            node = this.CreateNode(discInfo, "events");
            IList currentStudies = NodeUtil.Collect(thisNode, StudyLevel);
            XmlNode studySplitNode = null;
            int j = 0;
            // Only volumes that contain studies are numbered, plus the current one, so disc-number
            // is the position among those. Example: with three volumes where volume 2 is current
            // and volume 1 is empty, volume 1 gets no number, volume 2 gets 1 and volume 3 gets 2.
            for (int i = 1; i <= maxDiscNumber; i++)
            {
                if (i != nodeNumber)
                {
                    IList thisStudies = NodeUtil.Collect(this.cdData.ChildAt(i - 1), StudyLevel);
                    if (thisStudies.Count != 0)
                    {
                        ++j;
                        foreach (Node study in currentStudies)
                        {
                            // Contains uses the equality defined for the node type. A study found
                            // in several other volumes gets one study element per volume.
                            if (thisStudies.Contains(study))
                            {
                                // split-study is created on the first shared study only, so it is
                                // absent when nothing is shared, while events is always written.
                                if (studySplitNode == null)
                                {
                                    studySplitNode = this.CreateNode(node, "split-study");
                                }
                                XmlNode eventNode = this.CreateNode(studySplitNode, "study");
                                this.AddAttributes(eventNode,
                                    new string[] { "uid", "disc-number" },
                                    new string[] { study.Uid, j.ToString() }
                                );
                            }
                        }
                    }
                }
                else
                {
                    ++j;
                }
            }

            IList currentSeries = NodeUtil.Collect(thisNode, SeriesLevel);
            XmlNode seriesSplitNode = null;
            // j restarts at 0 so the series loop numbers volumes the same way as the study loop.
            j = 0;
            for (int i = 1; i <= maxDiscNumber; i++)
            {
                if (i != nodeNumber)
                {
                    IList thisSeries = NodeUtil.Collect(this.cdData.ChildAt(i - 1), SeriesLevel);
                    if (thisSeries.Count != 0)
                    {
                        ++j;
                        foreach (Node series in currentSeries)
                        {
                            if (thisSeries.Contains(series))
                            {
                                if (seriesSplitNode == null)
                                {
                                    seriesSplitNode = this.CreateNode(node, "split-series");
                                }
                                XmlNode eventNode = this.CreateNode(seriesSplitNode, "series");
                                this.AddAttributes(eventNode,
                                    new string[] { "uid", "disc-number" },
                                    new string[] { series.Uid, j.ToString() }
                                );
                            }
                        }
                    }
                }
                else
                {
                    ++j;
                }
            }
            // Save overwrites any existing file at filePath.
            doc.Save(filePath);

        }

        private XmlNode CreateNode(XmlNode parent, String tagName)
        {
            XmlNode node = doc.CreateElement(tagName);
            parent.AppendChild(node);
            return node;

        }
        private void AddAttributes(XmlNode node, string[] atNames, String[] atValues)
        {
            // A null value array adds nothing, and atNames must be at least as long as atValues.
            // Entries with null or empty values are skipped, so an attribute is written only when
            // it has text.
            int length = (atValues == null) ? 0 : atValues.Length;

            for (int i = 0; i < length; i++)
            {
                if (atValues[i] != null && atValues[i].Length > 0)
                {
                    XmlAttribute a = doc.CreateAttribute(atNames[i]);
                    a.Value = atValues[i];
                    node.Attributes.Append(a);
                }
            }

        }

    }
}
