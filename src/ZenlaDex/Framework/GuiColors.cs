/*
 * Holds one process-wide palette of System.Drawing colors for the user interface: the colors are
 * copied from a Theme object into static fields and read back through static getters.
 * Instance(Theme) records the theme it is given. Only when no instance exists yet does it run the
 * private constructor, which copies every theme color into the matching static field; a null theme
 * is first replaced by the Odyssey theme loaded through ThemeSerializer. Reset clears the instance
 * so that the next Instance call copies colors again. Until the first Instance call every getter
 * returns Color.Empty.
 */
using System.Drawing;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Sealed with a private constructor, so Instance is the only way to build one. The object has
	/// no instance fields; every color lives in a static field, so the returned object serves only
	/// as a handle.
	/// </summary>
	public sealed class GuiColors
	{
        #region Common
        /// <summary>
        /// Every color field starts as Color.Empty, whose IsEmpty is true, and keeps that value
        /// until the constructor copies a theme in. Each field has one static getter and one
        /// constructor assignment from the Theme member of the same name, so adding a color means
        /// changing the field, its getter, the constructor and the Theme type together.
        /// </summary>
        private static Color lightGradientColor = Color.Empty;
		private static Color darkGradientColor = Color.Empty;
		private static Color actionButtonBackColor = Color.Empty;

		/// <summary>
		/// These general button colors are separate from the active, available and disabled button
		/// sets further down, and the constructor fills each set from its own theme members.
		/// </summary>
		private static Color buttonBackColor = Color.Empty;
		private static Color buttonForeColor = Color.Empty;
		private static Color buttonDarkLineColor = Color.Empty;
		private static Color buttonLightLineColor = Color.Empty;

		/// <summary>
		/// The three captionThreeDLine fields come from three separate theme members, so each shade
		/// of a caption edge can differ from the plain threeDLine pair.
		/// </summary>
		private static Color formBackColor = Color.Empty;
		private static Color frameForeColor = Color.Empty;
		private static Color labelForeColor = Color.Empty;
		private static Color lightLine = Color.Empty;
		private static Color darkLine = Color.Empty;
		private static Color captionTextColor = Color.Empty;
		private static Color captionBackColor = Color.Empty;
		private static Color captionTextHighlightColor = Color.Empty;
		private static Color threeDLineLight = Color.Empty;
		private static Color threeDLineDark = Color.Empty;
		private static Color captionThreeDLineLight = Color.Empty;
		private static Color captionThreeDLineDark = Color.Empty;
		private static Color captionThreeDLineDarkDark = Color.Empty;

		/// <summary>
		/// The xPander caption lines have both a plain and a gradient color, each taken from its
		/// own theme member.
		/// </summary>
		private static Color popupDialogBackColor = Color.Empty;
		private static Color xPanderBackColor = Color.Empty;
		private static Color xPanderCaptionLines = Color.Empty;
		private static Color xPanderCaptionLinesGradient = Color.Empty;

		/// <summary>
		/// Grid colors cover both the normal and the selected state, for background and text alike.
		/// </summary>
		private static Color gridBackColor = Color.Empty;
		private static Color gridForeColor = Color.Empty;
		private static Color gridSelectedBackColor = Color.Empty;
		private static Color gridSelectedForeColor = Color.Empty;

		/// <summary>
		/// These are declared in a different order from the one the constructor assigns them in.
		/// That has no effect, because each assignment reads and writes only its own member.
		/// </summary>
		private static Color textareaBackground = Color.Empty;
		private static Color textareaBackgroundTitle = Color.Empty;
		private static Color textareaBackgroundEditable = Color.Empty;
		private static Color textareaBackgroundEditingActive = Color.Empty;
		private static Color textareaBorderRegular = Color.Empty;
		private static Color textareaBorderFaint = Color.Empty;
		private static Color textareaText = Color.Empty;
		private static Color textareaTextTitle = Color.Empty;
		private static Color textareaTextEditingActive = Color.Empty;
		private static Color textareaStudyCommentText = Color.Empty;
		private static Color textareaStudyCommentBackColor = Color.Empty;
		private static Color textareaStudyCommentLinkColor = Color.Empty;
		private static Color textareaStudyCommentBackColorHighlight = Color.Empty;

		//SYSTEM CONFIGURATION COLORs
		private static Color configAreaBackground = Color.Empty;
		/// <summary>
		/// The config-area colors are kept apart from the general ones above, so a theme can give
		/// the configuration screens their own xPander, list box and navigator colors without
		/// changing the rest of the interface.
		/// </summary>
		private static Color configAreaRegularTextColor = Color.Empty;
		private static Color configAreaHighlightTextColor = Color.Empty;
		private static Color configAreaBackgroundEditingActive = Color.Empty;
		private static Color configAreaXPanderBackColor = Color.Empty;
		private static Color configAreaXPanderCaptionBackColor = Color.Empty;
		private static Color configAreaXPanderCaptionLines = Color.Empty;
		private static Color configAreaXPanderCaptionTextBackColor = Color.Empty;
		private static Color configAreaXPanderCaptionTextColor = Color.Empty;
		private static Color configAreaXPanderCaptionTextHighlightColor = Color.Empty;
		private static Color configAreaXPanderInsetPenTop = Color.Empty;
		private static Color configAreaXPanderInsetPenLeft = Color.Empty;
		private static Color configAreaXPanderInsetPenBottom = Color.Empty;
		private static Color configAreaXPanderInsetPenRight = Color.Empty;
		private static Color configAreaUserControlLabelColor = Color.Empty;
		private static Color configAreaUserControlTextColor = Color.Empty;
		private static Color configAreaUserControlBackColor = Color.Empty;
		private static Color configAreaUserControlBorderColor = Color.Empty;
		private static Color configAreaTabTitleColor = Color.Empty;
		private static Color configAreaNavigatorTextColor = Color.Empty;
		private static Color configAreaNavigatorBackColor = Color.Empty;
		private static Color configAreaNavigatorItemNotConfiguredTextColor = Color.Empty;
		private static Color configAreaNavigatorConfigOverridenTextColor = Color.Empty;
		private static Color configAreaGridLinesFaint = Color.Empty;
		private static Color configAreaListBoxBackColor = Color.Empty;
		private static Color configAreaListBoxForeColorNormal = Color.Empty;
		private static Color configAreaListBoxForeColorInherited = Color.Empty;
		private static Color configAreaListBoxSelectedItemBackColor = Color.Empty;

		/// <summary>
		/// Active and disabled buttons each have one bottom-right border color, while available
		/// buttons have two, an inside and an outside one, so the available state takes one extra
		/// color to draw.
		/// </summary>
		private static Color activeButtonBackColor = Color.Empty;
		private static Color activeButtonTopLeftBorderColor = Color.Empty;
		private static Color activeButtonBottomRightBorderColor = Color.Empty;

		private static Color availableButtonBackColor = Color.Empty;
		private static Color availableButtonTopLeftBorderColor = Color.Empty;
		private static Color availableButtonBottomRightInsiderBorderColor = Color.Empty;
		private static Color availableButtonBottomRightOutsiderBorderColor = Color.Empty;

		private static Color disableButtonBackColor = Color.Empty;
		private static Color disableButtonTopLeftBorderColor = Color.Empty;
		private static Color disableButtonBottomRightBorderColor = Color.Empty;
        /// <summary>
        /// This is declared next to the button colors but has no getter grouping with them; it is
        /// copied on its own in the constructor.
        /// </summary>
        private static Color cycleListInactivePatient = Color.Empty;

		/// <summary>
		/// The qc colors form their own set for background, labels, grid title, recent-search
		/// button and results, including a separate selected state for the results.
		/// </summary>
		private static Color qcFormBackgroundColor = Color.Empty;
		private static Color qcLabelForeColor = Color.Empty;
		private static Color qcSearchLabelForeColor = Color.Empty;
		private static Color qcGridTitleColor = Color.Empty;
		private static Color qcRecentSearchButtonBackColor = Color.Empty;
		private static Color qcRecentSearchButtonForeColor = Color.Empty;
		private static Color qcLabelUnverifiedStudyColor = Color.Empty;
		private static Color qcResultsBackColor = Color.Empty;
		private static Color qcResultsForeColor = Color.Empty;
		private static Color qcResultsSelectedForeColor = Color.Empty;
		private static Color qcResultsSelectedBackColor = Color.Empty;
        
		/// <summary>
		/// Worklist colors come in dark and light background variants, plus their own grid and
		/// edit-control colors.
		/// </summary>
		private static Color worklistDarkBackground = Color.Empty;
		private static Color worklistLightBackground = Color.Empty;
		private static Color worklistEditControlsBackColor = Color.Empty;
		private static Color worklistEditControlsForeColor = Color.Empty;
		private static Color worklistDarkTextColor = Color.Empty;
		private static Color worklistGridBackColor = Color.Empty;
		private static Color worklistCacheFillColor = Color.Empty;

        /// <summary>
        /// This is the last field filled by the constructor.
        /// </summary>
        private static Color loginImageBackground = Color.Empty;
	    #endregion
        #region Instance
        /// <summary>
        /// Set once Instance has built the palette. It is the only guard against copying again, so
        /// the static colors change only when this is null at the time Instance is called.
        /// </summary>
        private static GuiColors instance = null;
		/// <summary>
		/// Overwritten on every Instance call, even when no colors are copied. After Instance(a)
		/// and then Instance(b), Theme reports b while the getters still return a's colors until
		/// Reset runs.
		/// </summary>
		private static Theme theme;

		/// <summary>
		/// The getters are static and read the static fields directly, so callers need no GuiColors
		/// reference. Color is a struct, so each getter hands back a copy and the palette cannot be
		/// changed through it.
		/// </summary>
		public static Color LightGradientColor
		{
			get { return lightGradientColor; }
		}
		public static Color DarkGradientColor
		{
			get { return darkGradientColor; }
		}
		public static Color ActionButtonBackColor
		{
			get { return actionButtonBackColor; }
		}
		public static Color ButtonBackColor
		{
			get { return buttonBackColor; }
		}
		public static Color ButtonForeColor
		{
			get { return buttonForeColor; }
		}
		public static Color ButtonDarkLineColor
		{
			get { return buttonDarkLineColor; }
		}
		public static Color ButtonLightLineColor
		{
			get { return buttonLightLineColor; }
		}
		public static Color FormBackColor
		{
			get { return formBackColor; }
		}
		public static Color FrameForeColor
		{
			get { return frameForeColor; }
		}
		public static Color LabelForeColor
		{
			get { return labelForeColor; }
		}
		public static Color LightLine
		{
			get { return lightLine; }
		}
		public static Color DarkLine
		{
			get { return darkLine; }
		}
		public static Color CaptionTextColor
		{
			get { return captionTextColor; }
		}
		public static Color CaptionBackColor
		{
			get { return captionBackColor; }
		}
		public static Color CaptionTextHighlightColor
		{
			get { return captionTextHighlightColor; }
		}
		public static Color ThreeDLineLight
		{
			get { return threeDLineLight; }
		}
		public static Color ThreeDLineDark
		{
			get { return threeDLineDark; }
		}
		public static Color CaptionThreeDLineLight
		{
			get { return captionThreeDLineLight; }
		}
		public static Color CaptionThreeDLineDark
		{
			get { return captionThreeDLineDark; }
		}
		public static Color CaptionThreeDLineDarkDark
		{
			get { return captionThreeDLineDarkDark; }
		}
		public static Color PopupDialogBackColor
		{
			get { return popupDialogBackColor; }
		}
		public static Color XPanderBackColor
		{
			get { return xPanderBackColor; }
		}
		public static Color XPanderCaptionLines
		{
			get { return xPanderCaptionLines; }
		}
		public static Color XPanderCaptionLinesGradient
		{
			get { return xPanderCaptionLinesGradient; }
		}
		public static Color GridBackColor
		{
			get { return gridBackColor; }
		}
		public static Color GridForeColor
		{
			get { return gridForeColor; }
		}
		public static Color GridSelectedBackColor
		{
			get { return gridSelectedBackColor; }
		}
		public static Color GridSelectedForeColor
		{
			get { return gridSelectedForeColor; }
		}
		public static Color TextareaBackground
		{
			get { return textareaBackground; }
		}
		public static Color TextareaBackgroundTitle
		{
			get { return textareaBackgroundTitle; }
		}
		public static Color TextareaBackgroundEditable
		{
			get { return textareaBackgroundEditable; }
		}
		public static Color TextareaBackgroundEditingActive
		{
			get { return textareaBackgroundEditingActive; }
		}
		public static Color TextareaBorderRegular
		{
			get { return textareaBorderRegular; }
		}
		public static Color TextareaBorderFaint
		{
			get { return textareaBorderFaint; }
		}
		public static Color TextareaText
		{
			get { return textareaText; }
		}
		public static Color TextareaTextTitle
		{
			get { return textareaTextTitle; }
		}
		public static Color TextareaTextEditingActive
		{
			get { return textareaTextEditingActive; }
		}
		public static Color TextareaStudyCommentText
		{
			get { return textareaStudyCommentText; }
		}
		public static Color TextareaStudyCommentBackColor
		{
			get { return textareaStudyCommentBackColor; }
		}
		public static Color TextareaStudyCommentLinkColor
		{
			get { return textareaStudyCommentLinkColor; }
		}
		public static Color TextareaStudyCommentBackColorHighlight
		{
			get { return textareaStudyCommentBackColorHighlight; }
		}
		/// <summary>
		/// The config-area getters follow the same pattern as the others, and their order here does
		/// not matter for lookup.
		/// </summary>
		public static Color ConfigAreaBackgroundEditingActive
		{
			get { return configAreaBackgroundEditingActive; }
		}
		public static Color ConfigAreaBackground
		{
			get { return configAreaBackground; }
		}
		public static Color ConfigAreaRegularTextColor
		{
			get { return configAreaRegularTextColor; }
		}
		public static Color ConfigAreaHighlightTextColor
		{
			get { return configAreaHighlightTextColor; }
		}
		public static Color ConfigAreaXPanderCaptionLines
		{
			get { return configAreaXPanderCaptionLines; }
		}
		public static Color ConfigAreaXPanderBackColor
		{
			get { return configAreaXPanderBackColor; }
		}
		public static Color ConfigAreaXPanderCaptionTextBackColor
		{
			get { return configAreaXPanderCaptionTextBackColor; }
		}
		public static Color ConfigAreaXPanderCaptionTextColor
		{
			get { return configAreaXPanderCaptionTextColor; }
		}
		public static Color ConfigAreaXPanderCaptionTextHighlightColor
		{
			get { return configAreaXPanderCaptionTextHighlightColor; }
		}
		public static Color ConfigAreaXPanderInsetPenTop
		{
			get { return configAreaXPanderInsetPenTop; }
		}
		public static Color ConfigAreaXPanderInsetPenLeft
		{
			get { return configAreaXPanderInsetPenLeft; }
		}
		public static Color ConfigAreaXPanderInsetPenBottom
		{
			get { return configAreaXPanderInsetPenBottom; }
		}
		public static Color ConfigAreaXPanderInsetPenRight
		{
			get { return configAreaXPanderInsetPenRight; }
		}
		public static Color ConfigAreaXPanderCaptionBackColor
		{
			get { return configAreaXPanderCaptionBackColor; }
		}
		public static Color ConfigAreaUserControlLabelColor
		{
			get { return configAreaUserControlLabelColor; }
		}
		public static Color ConfigAreaUserControlTextColor
		{
			get { return configAreaUserControlTextColor; }
		}
		public static Color ConfigAreaUserControlBackColor
		{
			get { return configAreaUserControlBackColor; }
		}
		public static Color ConfigAreaUserControlBorderColor
		{
			get { return configAreaUserControlBorderColor; }
		}
		public static Color ConfigAreaTabTitleColor
		{
			get { return configAreaTabTitleColor; }
		}
		public static Color ConfigAreaNavigatorTextColor
		{
			get { return configAreaNavigatorTextColor; }
		}
		public static Color ConfigAreaNavigatorBackColor
		{
			get { return configAreaNavigatorBackColor; }
		}
		public static Color ConfigAreaNavigatorItemNotConfiguredTextColor
		{
			get { return configAreaNavigatorItemNotConfiguredTextColor; }
		}
		public static Color ConfigAreaNavigatorConfigOverridenTextColor
		{
			get { return configAreaNavigatorConfigOverridenTextColor; }
		}
		public static Color ConfigAreaGridLinesFaint
		{
			get { return configAreaGridLinesFaint; }
		}
		public static Color ConfigAreaListBoxBackColor
		{
			get { return configAreaListBoxBackColor; }
		}
		public static Color ConfigAreaListBoxForeColorNormal
		{
			get { return configAreaListBoxForeColorNormal; }
		}
		public static Color ConfigAreaListBoxForeColorInherited
		{
			get { return configAreaListBoxForeColorInherited; }
		}
		public static Color ConfigAreaListBoxSelectedItemBackColor
		{
			get { return configAreaListBoxSelectedItemBackColor; }
		}
		/// <summary>
		/// The active, available and disabled button getters are read per button state; each
		/// returns whatever the last construction copied.
		/// </summary>
		public static Color ActiveButtonBackColor
		{
			get { return activeButtonBackColor; }
		}
		public static Color ActiveButtonTopLeftBorderColor
		{
			get { return activeButtonTopLeftBorderColor; }
		}
		public static Color ActiveButtonBottomRightBorderColor
		{
			get { return activeButtonBottomRightBorderColor; }
		}
		public static Color AvailableButtonBackColor
		{
			get { return availableButtonBackColor; }
		}
		public static Color AvailableButtonTopLeftBorderColor
		{
			get { return availableButtonTopLeftBorderColor; }
		}
		public static Color AvailableButtonBottomRightInsiderBorderColor
		{
			get { return availableButtonBottomRightInsiderBorderColor; }
		}
		public static Color AvailableButtonBottomRightOutsiderBorderColor
		{
			get { return availableButtonBottomRightOutsiderBorderColor; }
		}
		public static Color DisableButtonBackColor
		{
			get { return disableButtonBackColor; }
		}
		public static Color DisableButtonTopLeftBorderColor
		{
			get { return disableButtonTopLeftBorderColor; }
		}
		public static Color DisableButtonBottomRightBorderColor
		{
			get { return disableButtonBottomRightBorderColor; }
		}
		/// <summary>
		/// Returns the same value as every other getter before Instance has run: Color.Empty.
		/// </summary>
		public static Color CycleListInactivePatient
		{
			get { return cycleListInactivePatient; }
		}
		public static Color QcFormBackgroundColor
		{
			get { return qcFormBackgroundColor; }
		}
		public static Color QcLabelForeColor
		{
			get { return qcLabelForeColor;}
		}
		public static Color QcSearchLabelForeColor 
		{
			get { return qcSearchLabelForeColor; }
		}
		public static Color QcGridTitleColor
		{
			get { return qcGridTitleColor; }
		}
		public static Color QcRecentSearchButtonBackColor
		{
			get { return qcRecentSearchButtonBackColor; }
		}
		public static Color QcRecentSearchButtonForeColor
		{
			get { return qcRecentSearchButtonForeColor; }
		}
		public static Color QcLabelUnverifiedStudyColor
		{
			get { return qcLabelUnverifiedStudyColor; }
		}
		public static Color QcResultsBackColor
		{
			get { return qcResultsBackColor; }
		}
		public static Color QcResultsForeColor
		{
			get { return qcResultsForeColor; }
		}
		public static Color QcResultsSelectedForeColor
		{
			get { return qcResultsSelectedForeColor; }
		}
		public static Color QcResultsSelectedBackColor
		{
			get { return qcResultsSelectedBackColor; }
		}		
		public static Color WorklistDarkBackground
		{
			get { return worklistDarkBackground; }
		}
		public static Color WorklistLightBackground
		{
			get { return worklistLightBackground; }
		}
		public static Color WorklistEditControlsBackColor
		{
			get { return worklistEditControlsBackColor; }
		}
		public static Color WorklistEditControlsForeColor
		{
			get { return worklistEditControlsForeColor; }
		}
		public static Color WorklistDarkTextColor
		{
			get { return worklistDarkTextColor; }
		}
		public static Color WorklistGridBackColor
		{
			get { return worklistGridBackColor; }
		}
		public static Color WorklistCacheFillColor
		{
			get { return worklistCacheFillColor; }
		}
		/// <summary>
		/// The last getter. Like the rest, it returns the value from the most recent construction,
		/// not from the current Theme.
		/// </summary>
		public static Color LoginImageBackground
		{
			get { return loginImageBackground; }
		}
        #endregion
        #region Constructor
        /// <summary>
        /// Copies every theme color into the static fields, overwriting values from any earlier
        /// construction. The parameter named theme hides the static field of the same name, so
        /// inside this body theme means the argument, which Instance makes equal to the static
        /// field before it calls in.
        /// </summary>
        private GuiColors(Theme theme)
		{			
			// The theme must be non-null, because its members are read here without a check.
			// Instance supplies a default theme when it was given null.
			lightGradientColor = theme.lightGradientColor;
			darkGradientColor = theme.darkGradientColor;
			actionButtonBackColor = theme.actionButtonBackColor;

			buttonBackColor = theme.buttonBackColor;
			buttonForeColor = theme.buttonForeColor;
			buttonDarkLineColor = theme.buttonDarkLineColor;
			buttonLightLineColor = theme.buttonLightLineColor;

			formBackColor = theme.formBackColor;
			frameForeColor = theme.frameForeColor;
			labelForeColor = theme.labelForeColor;
			lightLine = theme.lightLine;
			darkLine = theme.darkLine;
			captionTextColor = theme.captionTextColor;
			captionBackColor = theme.captionBackColor;
			captionTextHighlightColor = theme.captionTextHighlightColor;
			threeDLineLight = theme.threeDLineLight;
			threeDLineDark = theme.threeDLineDark;
			captionThreeDLineLight = theme.captionThreeDLineLight;
			captionThreeDLineDark = theme.captionThreeDLineDark;
			captionThreeDLineDarkDark = theme.captionThreeDLineDarkDark;

			popupDialogBackColor = theme.popupDialogBackColor;
			xPanderBackColor = theme.xPanderBackColor;
			xPanderCaptionLines = theme.xPanderCaptionLines;
			xPanderCaptionLinesGradient = theme.xPanderCaptionLinesGradient;

			gridBackColor = theme.gridBackColor;
			gridForeColor = theme.gridForeColor;
			gridSelectedBackColor = theme.gridSelectedBackColor;
			gridSelectedForeColor = theme.gridSelectedForeColor;

			// Unlike the declarations, textareaBorderRegular and textareaBorderFaint are assigned
			// before the editable backgrounds; each line is independent, so the order does not
			// change the result.
			textareaBackground = theme.textareaBackground;
			textareaBackgroundTitle = theme.textareaBackgroundTitle;
			textareaBorderRegular = theme.textareaBorderRegular;
			textareaBorderFaint = theme.textareaBorderFaint;
			textareaBackgroundEditable = theme.textareaBackgroundEditable;
			textareaBackgroundEditingActive = theme.textareaBackgroundEditingActive;
			textareaText = theme.textareaText;
			textareaTextTitle = theme.textareaTextTitle;
			textareaTextEditingActive = theme.textareaTextEditingActive;
			textareaStudyCommentText = theme.textareaStudyCommentText;
			textareaStudyCommentBackColor = theme.textareaStudyCommentBackColor;
			textareaStudyCommentLinkColor = theme.textareaStudyCommentLinkColor;
			textareaStudyCommentBackColorHighlight = theme.textareaStudyCommentBackColorHighlight;

			//SYSTEM CONFIGURATION COLORs
			configAreaBackgroundEditingActive = theme.configAreaBackgroundEditingActive;
			configAreaBackground = theme.configAreaBackground;
			configAreaRegularTextColor = theme.configAreaRegularTextColor;
			configAreaHighlightTextColor = theme.configAreaHighlightTextColor;
			configAreaXPanderCaptionLines = theme.configAreaXPanderCaptionLines;
			configAreaXPanderBackColor = theme.configAreaXPanderBackColor;
			configAreaXPanderCaptionBackColor = theme.configAreaXPanderCaptionBackColor;
			configAreaXPanderCaptionTextBackColor = theme.configAreaXPanderCaptionTextBackColor;
			configAreaXPanderCaptionTextColor = theme.configAreaXPanderCaptionTextColor;
			configAreaXPanderCaptionTextHighlightColor = theme.configAreaXPanderCaptionTextHighlightColor;
			configAreaXPanderInsetPenTop = theme.configAreaXPanderInsetPenTop;
			configAreaXPanderInsetPenLeft = theme.configAreaXPanderInsetPenLeft;
			configAreaXPanderInsetPenBottom = theme.configAreaXPanderInsetPenBottom;
			configAreaXPanderInsetPenRight = theme.configAreaXPanderInsetPenRight;
			configAreaUserControlLabelColor = theme.configAreaUserControlLabelColor;
			configAreaUserControlTextColor = theme.configAreaUserControlTextColor;
			configAreaUserControlBackColor = theme.configAreaUserControlBackColor;
			configAreaUserControlBorderColor = theme.configAreaUserControlBorderColor;
			configAreaTabTitleColor = theme.configAreaTabTitleColor;
			configAreaNavigatorTextColor = theme.configAreaNavigatorTextColor;
			configAreaNavigatorBackColor = theme.configAreaNavigatorBackColor;
			configAreaNavigatorItemNotConfiguredTextColor = theme.configAreaNavigatorItemNotConfiguredTextColor;
			configAreaNavigatorConfigOverridenTextColor = theme.configAreaNavigatorConfigOverridenTextColor;
			configAreaGridLinesFaint = theme.configAreaGridLinesFaint;
			configAreaListBoxBackColor = theme.configAreaListBoxBackColor;
			configAreaListBoxForeColorNormal = theme.configAreaListBoxForeColorNormal;
			configAreaListBoxForeColorInherited = theme.configAreaListBoxForeColorInherited;
			configAreaListBoxSelectedItemBackColor = theme.configAreaListBoxSelectedItemBackColor;

			// The button-state colors are copied straight across, with no value derived from
			// another, so a theme must define each border color itself.
			activeButtonBackColor = theme.activeButtonBackColor;
			activeButtonTopLeftBorderColor = theme.activeButtonTopLeftBorderColor;
			activeButtonBottomRightBorderColor = theme.activeButtonBottomRightBorderColor;

			availableButtonBackColor = theme.availableButtonBackColor;
			availableButtonTopLeftBorderColor = theme.availableButtonTopLeftBorderColor;
			availableButtonBottomRightInsiderBorderColor = theme.availableButtonBottomRightInsiderBorderColor;
			availableButtonBottomRightOutsiderBorderColor = theme.availableButtonBottomRightOutsiderBorderColor;

			disableButtonBackColor = theme.disableButtonBackColor;
			disableButtonTopLeftBorderColor = theme.disableButtonTopLeftBorderColor;
			disableButtonBottomRightBorderColor = theme.disableButtonBottomRightBorderColor;

            cycleListInactivePatient = theme.cycleListInactivePatient;
            
			qcFormBackgroundColor = theme.qcFormBackgroundColor;
			qcLabelForeColor = theme.qcLabelForeColor;
			qcSearchLabelForeColor = theme.qcSearchLabelForeColor;
			qcGridTitleColor = theme.qcGridTitleColor;
			qcRecentSearchButtonBackColor = theme.qcRecentSearchButtonBackColor;
			qcRecentSearchButtonForeColor = theme.qcRecentSearchButtonForeColor;
			qcLabelUnverifiedStudyColor = theme.qcLabelUnverifiedStudyColor;
			qcResultsBackColor = theme.qcResultsBackColor;
			qcResultsForeColor = theme.qcResultsForeColor;
			qcResultsSelectedForeColor = theme.qcResultsSelectedForeColor;
			qcResultsSelectedBackColor = theme.qcResultsSelectedBackColor;
            
			worklistDarkBackground = theme.worklistDarkBackground;
			worklistLightBackground = theme.worklistLightBackground;
			worklistEditControlsBackColor = theme.worklistEditControlsBackColor;
			worklistEditControlsForeColor = theme.worklistEditControlsForeColor;
			worklistDarkTextColor = theme.worklistDarkTextColor;
			worklistGridBackColor = theme.worklistGridBackColor;
			worklistCacheFillColor = theme.worklistCacheFillColor;

			// The final assignment. A color that is added to Theme but not copied here stays
			// Color.Empty in this class.
			loginImageBackground = theme.loginImageBackground;
		}
	    #endregion
        #region Theme
        /// <summary>
        /// Returns the theme from the latest Instance call, or the Odyssey theme loaded in place of
        /// null. It is null before any call, and also after a call with null once the instance
        /// already exists.
        /// </summary>
        public static Theme Theme
	{
	    get { return theme; }
	}
        /// <summary>
        /// Odyssey, Slate, Rain and Custom take the implicit values 0 to 3, so Green = 4 continues
        /// without a gap. Inserting a member before Custom would shift Custom to 4 and give it the
        /// same value as Green.
        /// </summary>
        public enum Themes
		{
			/// <summary>
			/// This is the theme Instance loads when it is given null and no instance exists yet.
			/// </summary>
			Odyssey,
			Slate,
			Rain,
			Custom,

			// Theme no member above means
			Green = 4,

			// Themes of the config area that no member above means
			Blue = 5,
			/// <summary>
			/// Blue and Gray take the explicit values 5 and 6, after Green.
			/// </summary>
			Gray = 6
		}
		
		/// <summary>
		/// Records the theme, builds the palette only if none exists, and returns the single shared
		/// object. The colors are therefore fixed by the first call after start-up or after Reset.
		/// </summary>
		public static GuiColors Instance(Theme themeToUse)
		{
			// Assigned before the instance check, so the new theme is stored even when the colors
			// are not copied again.
			theme = themeToUse;
			// The colors are copied only on the first call after start-up or after Reset. For
			// example, Instance(a) followed by Instance(b) leaves a's colors in place.
			if (instance == null)
			{
				// A null argument is replaced only on this path, where colors are about to be
				// copied. The loaded theme is stored in the static field, so Theme reports it
				// afterwards.
				if (theme == null)
				{
					// set default theme to Odyssey
					ThemeSerializer thmSerlzr = new ThemeSerializer();
					// Passes the enum value Themes.Odyssey, which is 0, to LoadNamedTheme.
					theme = thmSerlzr.LoadNamedTheme(Themes.Odyssey);
				}
				// The constructor writes the static fields as a side effect; the new object itself
				// holds none of the colors.
				instance = new GuiColors(theme);
			}

			// Returns the same object on every call until Reset clears it.
			return instance;	
		}
	    #endregion
        #region Reset
        /// <summary>
        /// Clears only the instance reference. The static colors and the theme keep their values,
        /// so the getters return the old palette until the next Instance call copies a new one in.
        /// </summary>
        public static void Reset()
		{
			// reset the singleton object
			instance = null;
		}
        #endregion
    }
}
