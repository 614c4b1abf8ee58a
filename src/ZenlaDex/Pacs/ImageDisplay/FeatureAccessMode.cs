/*
 * Tags a feature as tied to the user or the study; the default value 0 is STUDY.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public enum FeatureAccessMode : int
    {
        USER = 1,
        STUDY = 0,
    };
}
