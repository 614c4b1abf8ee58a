/*
 * Declares a model that loads ronds around the day held in RondDay and exposes today's and
 * upcoming ones as worklist metadata lists.
 */
using System;
using System.Collections.Generic;

using ZenlaDex.Framework;

namespace ZenlaDex.AtAGlance
{
    public interface IAtAGlanceRondListModel : IModel, IControllerUser
    {
        void LoadAtAGlanceRonds();
        List<WorkListMetaData> AtAGlanceTodayRonds { get; }
        List<WorkListMetaData> AtAGlanceUpcomingRonds { get; }
        DateTime RondDay { get; set; }
    }
}
