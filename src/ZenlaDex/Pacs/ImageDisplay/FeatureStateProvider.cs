/*
 * A static front over a single IFeatureStateProvider that is set through Provider; each call
 * forwards to it. With no provider set, calls return a neutral value (null, an empty list, 0 or
 * -1) or do nothing. Registration and removal also call static callbacks so listeners see features
 * arrive and leave.
 */
using System.Collections;
using System.Collections.Generic;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public class FeatureStateProvider
    {
        public delegate void FeatureUpdateHandler(FeatureState state);
        /// <summary>
        /// These are public static delegate fields, not events, so assigning with = drops every
        /// earlier subscriber, while += adds one.
        /// </summary>
        public static FeatureUpdateHandler FeatureRegistered;
        public static FeatureUpdateHandler FeatureUnregistered;

        // screen resolution will have a value between 0.0 and 1.0
        private static float s_menuBitmapScale = 0.75f;

        private static IFeatureStateProvider s_provider; // pointer to the provider interface

        /// <summary>
        /// The constructor is private and every member is static, so no instance is ever made.
        /// </summary>
        private FeatureStateProvider()
        {
        }

        /// <summary>
        /// There is no setter, so the value stays at 0.75 unless this class changes it.
        /// </summary>
        public static float MenuBitmapScale
        {
            get
            {
                return s_menuBitmapScale;
            }
        }

        /// <summary>
        /// The property is write-only, so the provider is reached only through the wrappers below;
        /// setting null brings back the neutral results.
        /// </summary>
        public static IFeatureStateProvider Provider
        {
            set
            {
                s_provider = value;
            }
        }


        public static FeatureState GetFeature(int featureId)
        {
            if (s_provider == null)
            {
                return null;
            }
            return s_provider.GetFeature(featureId);
        }

        public static void DisableFeature(int featureId)
        {
            if (s_provider != null)
            {
                s_provider.DisableFeature(featureId);
            }
        }

        public static FeatureState RegisterFeature(int featureId, FeatureState state)
        {
            if (s_provider == null)
            {
                return null;
            }
            FeatureState fs = s_provider.RegisterFeature(featureId, state);
            // Listeners are called only when the provider returns the very object passed in; a
            // different FeatureState or null goes back to the caller with no callback.
            if ((FeatureRegistered != null) && (fs == state))
            {
                FeatureRegistered(fs);
            }
            return fs;
        }

        public static FeatureState UnregisterFeature(int featureId)
        {
            if (s_provider == null)
            {
                return null;
            }
            FeatureState fs = s_provider.UnregisterFeature(featureId);
            // The callback runs only when the provider returns a FeatureState.
            if ((FeatureUnregistered != null) && (fs != null))
            {
                FeatureUnregistered(fs);
            }
            return fs;
        }

        public static ICollection AllFeatures
        {
            get
            {
                if (s_provider == null)
                {
                    // A new empty list is built on each call, so callers can enumerate the result
                    // without a null check.
                    ArrayList emptyList = new ArrayList();
                    return emptyList;
                }
                return s_provider.AllFeatures;
            }
        }

        public static int NumberOfScreens
        {
            get
            {
                if (s_provider == null)
                {
                    return 0;
                }
                return s_provider.NumberOfScreens;
            }
            // With no provider, the value is dropped and a later read gives 0.
            set
            {
                if (s_provider != null)
                {
                    s_provider.NumberOfScreens = value;
                }
            }
        }

        public static void SetStudyNumber(int screen, int index)
        {
            if (s_provider != null)
            {
                s_provider.SetStudyNumber(screen, index);
            }
        }




        public static int GetStudyNumber(int screen)
        {
            if (s_provider == null)
            {
                // Returns -1 when no provider is set.
                return -1;
            }
            return s_provider.GetStudyNumber(screen);
        }


    }
}
