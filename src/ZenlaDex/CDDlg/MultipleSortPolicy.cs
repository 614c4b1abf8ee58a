namespace ZenlaDex.CDDlg
{
    /// <summary>
    /// The sort orders the export dialog chooses when it loads a disc layout, by the node sort
    /// policy each stands for: study then series when patients are split over discs, series then
    /// image when several patients share a disc.
    /// </summary>
    public enum MultipleSortPolicy
    {
        StudyThenSeries = NodeSortPolicy.SplitPatient,
        SeriesThenImage = NodeSortPolicy.MultiplePatient
    }
}
