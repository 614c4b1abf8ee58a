using System.Collections;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Factory for FeatureState objects. Provider should define a 'state engine' to handle the
    /// application behavioral modeling per the 'state' of a FeatureState object. The Provider 
    /// will maintain references to all available Features for all screens for a given Study.
    /// </summary>
    public interface IFeatureStateProvider
    {
        /// <summary>
        /// The provider owns the registry. RegisterFeature may return an existing instance instead
        /// of the one passed in, and UnregisterFeature returns null when nothing was removed.
        /// </summary>
        FeatureState GetFeature(int featureId);
        FeatureState RegisterFeature(int featureId, FeatureState state);
        FeatureState UnregisterFeature(int featureId);
        void DisableFeature(int featureId);
        ICollection AllFeatures { get; }
        /// <summary>
        /// Per-study screen count; each screen carries its own study number.
        /// </summary>
        int NumberOfScreens { get;set; }
        void SetStudyNumber(int screen, int index);
        int GetStudyNumber(int screen);
    }
}
