using System;
using ZenlaDex.Pacs.Framework;
	
namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Description of FeatureClickEventArgs.
	/// </summary>
	public class FeatureClickEventArgs : EventArgs
	{
		#region Fields
		/// <summary>
		/// This is a public mutable static, so reassigning it changes the default for all instances
		/// created afterwards.
		/// </summary>
		public static int INVALID = -1;
		
		private int featureID;
		private int featureState;
		/// <summary>
		/// Screen and study default to INVALID, but the only constructor overwrites both.
		/// </summary>
		private int featureScreenNumber = INVALID;
		private int featureStudyNumber = INVALID;
		private PacsStudy featureStudy = null;
		/// <summary>
		/// Defaults to true like the XML attribute; the constructor always overwrites it.
		/// </summary>
		private bool setAsSelectedFeature = true;
		private bool handled;
		
		/// <summary>
		/// There is no setter, so only the constructor can set this.
		/// </summary>
		private bool rightClick;	// Indicates whether a right-click was the source of this event
		
		#endregion //Fields

		#region Properties
		/// <summary>
		/// Returns the featureID.
		/// </summary>
		public int FeatureID
		{
			get
			{
				return featureID;
			}
			set
			{
				featureID = value;
			}
		}

		/// <summary>
		/// Returns the featureState.
		/// </summary>
		public int FeatureState
		{
			get
			{
				return featureState;
			}
			set
			{
				featureState = value;
			}
		}

		/// <summary>
		/// Returns the featureScreenNumber.
		/// </summary>
		public int FeatureScreenNumber
		{
			get
			{
				return featureScreenNumber;
			}

			set
			{
				featureScreenNumber = value;
			}
		}

		/// <summary>
		/// Returns the featureStudyNumber.
		/// </summary>
		public int FeatureStudyNumber
		{
			get
			{
				return featureStudyNumber;
			}

			set
			{
				featureStudyNumber = value;
			}
		}

		/// <summary>
		/// Returns the featureStudy.
		/// </summary>
		public PacsStudy FeatureStudy
		{
			get
			{
				return featureStudy;
			}
			set
			{
				featureStudy = value;
			}
		}

		/// <summary>
		/// Returns the setAsSelectedFeature.
		/// </summary>
		public bool SetAsSelectedFeature
		{
			get
			{
				return setAsSelectedFeature;
			}
			set
			{
				setAsSelectedFeature = value;
			}
		}

		/// <summary>
		/// Returns the handled or not.
		/// </summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}

		/// <summary>
		/// Indicates whether a right-click was the source of this event.
		/// </summary>
		public bool RightClick
		{
			get
			{
				return rightClick;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constuct a new FeatureClickEventArgs
		/// </summary>
		/// <param name="featureID">various state information</param>
		/// <param name="featureState">various state information</param>
		/// <param name="featureScreenNumber">various state information</param>
		/// <param name="featureStudyNumber">various state information</param>
		/// <param name="featureStudy">various state information</param>
		/// <param name="setAsSelectedFeature">Whether or not this featureID should be set as the selected tool</param>
		/// <param name="rightClick">Whether the source of this event was a right click</param>
		public FeatureClickEventArgs(int featureID, 
											int featureState, 
											int featureScreenNumber,
											int featureStudyNumber, 
											PacsStudy featureStudy,
											bool setAsSelectedFeature,
											bool rightClick)
			{
				// Handled is not a parameter; it starts false and is left for handlers to set.
				this.featureID = featureID;
				this.featureState = featureState;
				this.featureScreenNumber = featureScreenNumber;
				this.featureStudyNumber = featureStudyNumber;
				this.featureStudy = featureStudy;
				this.setAsSelectedFeature = setAsSelectedFeature;
				this.rightClick = rightClick;
			}
		#endregion
	}
}
