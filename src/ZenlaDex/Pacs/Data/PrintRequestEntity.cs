/*
 * A print request record built on EntityBase, whose constructor gives all ten properties a
 * starting value, so that no string starts null.
 */
using System;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class PrintRequestEntity : EntityBase
    {
        /// <summary>
        /// Strings start as "", the reference, first object reference and counts start at 0,
        /// RefType starts at Object, and the colour type starts at grayscale.
        /// </summary>
        public PrintRequestEntity()
            :base()
        {
            RefNumber = 0;
            StationName = "";
            Modality = "";
            RefType = RequestRefTypeEnum.Object;
            RequestColourType = RequestColourTypeEnum.grayscale;
            FirstObjectRef = 0;
            ColourCount = 0;
            MonoCount = 0;
            RecommendFilmSize = "";
            RecommendFilmSizeDisplay = "";
        }

        public long RefNumber { get; set; }
        public string StationName { get; set; }
        public string Modality { get; set; }
        public RequestRefTypeEnum RefType { get; set; }
        public RequestColourTypeEnum RequestColourType { get; set; }
        public long FirstObjectRef { get; set; }
        public int ColourCount { get; set; }
        public int MonoCount { get; set; }
        public string RecommendFilmSize { get; set; }
        public string RecommendFilmSizeDisplay { get; set; }
    }
}
