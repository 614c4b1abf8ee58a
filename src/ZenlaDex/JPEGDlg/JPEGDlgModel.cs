/*
 * Turns an image-selection XML string and a description XML string into documents and collects the
 * size, series UID and object reference of each IMAGE_ELEMENT found under
 * IMAGE_SELECTION/STUDY/SERIES. All parsing happens in the constructor, so the image list is
 * complete once the model exists. GetMinMaxImageSize then reduces that list to the smallest and
 * largest width and height. A malformed XML string does not throw: its message is kept in
 * ParsingError, and an unloaded selection simply yields no images.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.JPEGDlg
{
	public class JPEGDlgModel : ZenlaDex.Framework.BaseModel
	{
        private string      strParsingError = "";
        private XmlDocument xmlSelection;
        private XmlDocument xmlDescription;
        private ArrayList   listAllImages = new ArrayList();
        private GlobalStudyId gsid;
        private long        keyObjectRef;

        public string ParsingError
        {
            get{return strParsingError;}
        }

        public XmlDocument XmlSelection
        {
            get{return xmlSelection;}
        }

        public XmlDocument XmlDescription
        {
            get{return xmlDescription;}
        }




        public GlobalStudyId Gsid
		{
			get { return gsid; }
			set { gsid = value; }
		}

		public long KeyObjectRef
		{
			get { return keyObjectRef; }
			set { keyObjectRef = value; }
		}


		public JPEGDlgModel (string strXmlSelection, string strXmlDescription, GlobalStudyId gsid, long keyObjectRef)
        {
            xmlSelection   = new XmlDocument();
            xmlDescription = new XmlDocument();
            // With no resolver, DTDs and external entities named in the input are not fetched
            // while loading.
            xmlSelection.XmlResolver   = null;
            xmlDescription.XmlResolver = null;

            try
            {
                xmlSelection.LoadXml(strXmlSelection);
                xmlDescription.LoadXml(strXmlDescription);
            }
            catch(XmlException xmlException)
            {
                // If the selection fails to load, the description is never loaded; both stay empty
                // documents, SelectSingleNode below finds nothing, and the image list stays empty.
                strParsingError = xmlException.Message;
            }

            XmlNode  nodeSelection;

            if ((nodeSelection = xmlSelection.SelectSingleNode("IMAGE_SELECTION")) != null)
            {
                // Uppercasing with the invariant culture makes "study" and "Study" match the same
                // case, whatever the user's culture is; any mode other than the four below adds no
                // images.
                switch(nodeSelection.Attributes["mode"].Value.ToUpper(CultureInfo.InvariantCulture))
                { 
                    case "STUDY":
                        XmlNode  nodeStudy    = nodeSelection.SelectSingleNode("STUDY");
                        ParseSeriesForStudy(nodeStudy.SelectNodes("SERIES"));
                        break;
                    case "SERIES":
                        nodeStudy    = nodeSelection.SelectSingleNode("STUDY");
					 ParseSeriesForStudy(nodeStudy.SelectNodes("SERIES"));
					 break;
                    case "IMAGE":
                        nodeStudy    = nodeSelection.SelectSingleNode("STUDY");
                        ParseSeriesForStudy(nodeStudy.SelectNodes("SERIES"));
                        break;
                    case "SELECTED_IMAGES":
                        nodeStudy = nodeSelection.SelectSingleNode("STUDY");
                        ParseSeriesForStudy(nodeStudy.SelectNodes("SERIES"));
                        break;
            }
			}
			// The parameters shadow the fields, so these property setters copy the constructor
			// arguments into the model.
			Gsid = gsid;
			KeyObjectRef = keyObjectRef;
		}

        private void ParseImageElements(XmlNodeList listImages)
        {
            foreach(XmlNode node in listImages)
            {
                ImageInfo imgInfo  = new ImageInfo();
                // Parsed with invariant number rules; an attribute such as "512" gives 512, while
                // a non-numeric value throws FormatException out of the constructor.
                imgInfo.Width      = Convert.ToInt32(node.Attributes["image_width"].Value, NumberFormatInfo.InvariantInfo);
                imgInfo.Height     = Convert.ToInt32(node.Attributes["image_height"].Value, NumberFormatInfo.InvariantInfo);
                imgInfo.SeriesUID  = node.Attributes["series_uid"].Value;
				imgInfo.ImageRef  = node.Attributes["object_ref"].Value;

                listAllImages.Add(imgInfo);
            }
        }

        /// <summary>
        /// Every SERIES child is visited in document order, so images are appended series by
        /// series.
        /// </summary>
        private void ParseSeriesForStudy(XmlNodeList listSeries)
        {
            foreach(XmlNode node in listSeries)
            {
                ParseImageElements(node.SelectNodes("IMAGE_ELEMENT"));
            }
        }


        /// <summary>
        /// Width and height are tracked separately, so the results need not be the size of any
        /// single image: 512x256 and 256x512 give a minimum of 256x256 and a maximum of 512x512.
        /// With no images both sizes stay 0x0.
        /// </summary>
        public void GetMinMaxImageSize(out System.Drawing.Size minSize, out System.Drawing.Size maxSize)
        {
            bool firstImage =  true;
            minSize = new System.Drawing.Size();
            maxSize = new System.Drawing.Size();

            foreach(ImageInfo imgInfo in listAllImages)
            {
                // The first image seeds both results, so later comparisons never start from zero.
                if (firstImage)
                {
                    minSize.Width  = maxSize.Width  = imgInfo.Width;
                    minSize.Height = maxSize.Height = imgInfo.Height;
                    firstImage = false;
                }
                else
                {
                    if (imgInfo.Width > maxSize.Width) 
                        maxSize.Width = imgInfo.Width;
                    if (imgInfo.Height > maxSize.Height) 
                        maxSize.Height = imgInfo.Height;
                    if (imgInfo.Width < minSize.Width) 
                        minSize.Width = imgInfo.Width;
                    if (imgInfo.Height < minSize.Height) 
                        minSize.Height = imgInfo.Height;
                }
            }
        }

        #region Nested Class
        /// <summary>
        /// One record per IMAGE_ELEMENT; the string values are stored exactly as read from the
        /// attributes.
        /// </summary>
        private class ImageInfo
        {
            public int    Width;
            public int    Height;
            public string SeriesUID;
            public string ImageRef;
        }
        #endregion
	}

}
