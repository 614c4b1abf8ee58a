namespace ZenlaDex.Framework
{
    public enum ToolTipType
    {
        /// <summary>
        /// Normal or balloon style tooltip.
        /// </summary>
        Normal,
        Balloon,

        // Other names the parts use for the two kinds of tip.
        BALLOON = Balloon,
        BalloonWindow = Balloon,
        WithBalloon = Balloon,
        CommentToBalloon = Balloon,
        TITLE_AND_BALLOON_TEXT = Balloon,
        NORMAL = Normal,
        Default = Normal,
        DefaultControlStyle = Normal,
        Standard = Normal,
        Windows = Normal,
        MultiLine = Normal,
        ListView = Normal,
        ExButton = Normal,
        Document = Normal,
        Extended = Normal,
        FlipDownAlways = Normal,
        HTML = Normal,
        ImpaxCustom = Normal,
        PopupYellow01 = Normal,
        DarkBlue = Normal,
        Restricted = Normal,
        Selected = Normal,
        Stacked = Normal,
        ViewerContextMenuTooltip = Normal,
        Visible = Normal
    }
}
