/*
 * Enumerations that classify a work-list constraint: the kind of input control, how a value is
 * matched, the unit of a date span and the operator applied. Every member has an explicit integer
 * value, so an int that is stored or cast back to one of these types keeps its meaning only while
 * these numbers stay unchanged.
 */
using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    public enum InputType
	{
        /// <summary>
        /// TextBox is 0, so it is what an InputType field holds before anything is assigned.
        /// </summary>
        TextBox = 0,
		ComboBox = 1,
		FinderFavourite = 2,
        FinderFavouriteEditable = 3,
        TypeableComboBox = 4,
        FinderFavouriteEditableNoNewValues = 5,
        ComboBoxMasterListEditable = 6,
        DateAge = 7,
        Exists = 8,
        DocumentTitleComboBox = 9,
        KeywordsComboBox = 10,
        FinderFavouriteEditableWithCurrentUser = 11,

        // Input types of the query line (QueryItem) and the rule dialog that no member above means
        WIDE_TEXT = 12,
        Age = 13,
        START_DATE = 14,
        END_DATE = 15,
        BooleanSelection = 16,
        StringSelection = 17,
        NumberSelection = 18,
        ValueListSelection = 19,
        SelectOnNumber = 20,
        SelectOnString = 21,
        SelectOnStringDynamic = 22,
        SelectOnNumberDynamic = 23,
        PartialStringMatch = 24,
        EnumeratedValueTextBox = 25
    }

	public enum MatchType
	{
		/// <summary>
		/// None is 0 and is therefore the default MatchType of any unset field.
		/// </summary>
		None = 0,
		ExactMatch = 1,
		Contains = 2,
		Date = 3,
		Age = 4,
		StartsEnds = 5,
		StartsContainsEnds = 6,
		ExactMatchNoCase = 7,
		ContainsNoCase = 8,
		StartsEndsNoCase = 9,
		StartsContainsEndsNoCase = 10,
        ExactMatchContains = 11,
        UserContextContains = 12,
        YesNo = 13,
        ExactMatchContainsIsEmpty = 14,

        // Match types no member above means (access rule dialog, query line, finder, dictated criteria)
        ANY_WORD_CASE_SENSITIVE = 15,
        ALPHANUMERIC_MATCH = 16,
        CODE_STRING_MATCH = 17,
        WORKLIST_MATCH = 18,
        ComboSingularDate = 19,
        ComboRange = 20,
        CaseSensitive = 21,
        BinaryCaseSensitive = 22,
        NonBinaryCaseSensitive = 23,
        StringMatch = 24
	}

	public enum DateUnit
	{
		/// <summary>
		/// Years is 0, so an unset DateUnit reads as Years.
		/// </summary>
		Years = 0,
		Months = 1,
		Weeks = 2,
		Days = 3,
		Hours = 4
	}

	public enum OperatorTypes
	{
		/// <summary>
		/// isOperator is 0, so an unset OperatorTypes value reads as isOperator.
		/// </summary>
		isOperator = 0,
        isNotOperator = 1,
        contains = 2,
        doesNotContain = 3,
        startsWith = 4,
        endsWith = 5,
        anyDate = 6,
		dateExactMatch = 7, 
        dateToday = 8,
		dateYesterday = 9,
		dateWithinLast = 10,
        dateOlderThan = 11,
        dateBetween = 12,
		anyAge = 13,
        ageIs = 14,
        ageAtMost = 15,
        ageAtLeast = 16,
        ageBetween = 17,
        doesNotExist = 18,
        isEmpty = 19,
        yes = 20,
        no = 21,
        userContextContains = 22,

        // of criteria, and equality against one entry of a delimited list (finder)
        HasConflicts = 23,
        DoesNotHaveConflicts = 24,
        and = 25,
        eq_delimited = 26
	}
}
