/*
 * Gives explicit integer IDs to features, with members grouped by blank lines into navigation,
 * layout, editing, projection, window level, magnify, geometry, markup and a few single entries.
 * Values are not in declaration order, and no two members share a value. Being plain ints, a
 * member cast to int fits the int featureId that FeatureState and FeatureStateProvider take.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public enum Feature : int
    {
        QuatenexVVFeature                   = 10003,
        RegionSelection                 = 2420,
        NavigatePrevStudy               = 11000,
        NavigateNextStudy               = 11001,
        OriginalImageRequest            = 2421,
        DRWindowLevel                   = 2276,

        ShowScreenLayouts               = 2060,
        ShowAvailableSeries             = 2068,

        Output                          = 10002,
        Sharing                         = 10001,
        Tag                             = 10000,

        Redo                            = 2181,
        /// <summary>
        /// A new member given no value takes the previous member's value plus one, and C# accepts
        /// duplicate values without complaint. Added after Undo it would get 2181, the same as
        /// Redo, so each new member needs its own explicit, unused number.
        /// </summary>
        Undo                            = 2180,
        Delay                           = 2219,
        Customize                       = 2069,
        CursorMode                      = 2002,

        ProjectionCompare               = 2312,
        Projection                      = 2224,

        WindowLevelAutoOnROI            = 2210,
        WindowLevelReset                = 2207,
        WindowLevelPreset               = 2065,
        WindowLevelInvert               = 2006,
        WindowLevel                     = 2004,

        MagnifyPaired                   = 2423,
        MagnifyTrueSize                 = 2188,
        MagnifyOneToOne                 = 2187,
        MagnifyReset                    = 2213,
        MagnifyGlass                    = 2090,
        MagnifyRectangle                = 2212,
        MagnifyZoom                     = 2057,
        Magnify                         = 2001,

        /// <summary>
        /// The six transforms and the reset use the run 2026 to 2032, listed here from high to low,
        /// while GeometrySelect sits apart at 2064.
        /// </summary>
        GeometryReset                   = 2032,
        GeometrySmoothRotation          = 2031,
        GeometryFlipHorizontal          = 2030,
        GeometryFlipVertical            = 2029,
        GeometryRotate180               = 2028,
        GeometryRotateRight             = 2027,
        GeometryRotateLeft              = 2026,
        GeometrySelect                  = 2064,

        MarkupSelect                    = 2063,
        MarkupAnnotation                = 2025,
        MarkupEraser                    = 2023,
        MarkupFreeForm                  = 2022,
        MarkupEllipseRoi                = 2020,
        MarkupAngle                     = 2016,
        MarkupCaliper                   = 2015,

        Histogram                       = 2234,

        DictateExam                     = 2096,

        Help                            = 2204
    }
}
