/*
 * Checks how work-list constraints become query text. BuildQuery combines criteria, upper-cases
 * values and drops wildcard-only ones. A Selection doubles apostrophes, and the constrained-search
 * check is reported through met. A stored yes/no operator is read back, and
 * DateConstraintParserSql expands relative date keywords against a given current time.
 */
using System;
using ZenlaDex.Pacs.Data;
using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.Base
{
    public class WorkListConstraintTests
    {
        /// <summary>
        /// Builds one criterion value; the data type is STRING unless one is given.
        /// </summary>
        private static QueryItemData Item(string attributeClass, string attributeName, string value, string dataType = "STRING")
        {
            return new QueryItemData { attributeClass = attributeClass, attributeName = attributeName, valueText = value, attributeDataType = dataType };
        }

        [Fact]
        public void BuildQueryOrsTheValuesOfOneCriterionAndAndsTheCriteria()
        {
            // Values inside one QueryData are ORed and QueryData entries are ANDed. An entry with
            // OrSplit starts a new group that is ORed with everything before it. Each value comes
            // out upper-cased and quoted, so ct becomes "CT".
            var content = new QueryContentData
            {
                queryData = new[]
                {
                    new QueryData { queryItemData = new[] { Item("study", "modality", "ct"), Item("study", "modality", "mr") } },
                    new QueryData { queryItemData = new[] { Item("patient", "patient_id", "P1") } },
                    new QueryData { OrSplit = true, queryItemData = new[] { Item("study", "accession_number", "a7") } },
                },
            };

            Assert.Equal("(((study.modality = \"CT\") OR (study.modality = \"MR\")) AND ((patient.patient_id = \"P1\"))) OR (((study.accession_number = \"A7\")))", content.BuildQuery());
        }

        [Fact]
        public void ASelectionQuotesAnApostropheInItsValues()
        {
            var selection = new Selection(new Identifier("patient.patient_name"), new System.Collections.ArrayList { "O'Brien", "Smith" });

            // The apostrophe in O'Brien is doubled, as SQL string literals require.
            Assert.Equal("(patient.patient_name IN ('O''Brien','Smith'))", selection.ToString());
        }

        [Fact]
        public void EmptyCriteriaGiveNoQuery()
        {
            // A value of ** alone leaves no criterion, so the query is empty, just as it is with
            // no queryData at all.
            var content = new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("study", "modality", "**") } } } };

            Assert.Equal(string.Empty, content.BuildQuery());
            Assert.Equal(string.Empty, new QueryContentData().BuildQuery());
        }

        [Fact]
        public void AConstrainedSearchNeedsAnExactIdOrAPatientNameOfThreeLetters()
        {
            bool met;
            // With the first argument true, met reports whether the criteria narrow the search
            // enough. A two-letter name prefix does not, nor does an ID with a wildcard; an exact
            // ID does.
            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_name", "ab*") } } } }.BuildQuery(true, out met);
            Assert.False(met);

            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_id", "P1*") } } } }.BuildQuery(true, out met);
            Assert.False(met);

            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_id", "P1") } } } }.BuildQuery(true, out met);
            Assert.True(met);
        }

        [Fact]
        public void AStoredNoConstraintIsLoadedBackAsNo()
        {
            // A stored "= 0" is read back as the no operator and "> 0" as yes.
            Assert.Equal(OperatorTypes.no, QueryOperator.GetSelectedOperatorForConstraint(MatchType.YesNo, "= 0", "").OperatorType);
            Assert.Equal(OperatorTypes.yes, QueryOperator.GetSelectedOperatorForConstraint(MatchType.YesNo, "> 0", "").OperatorType);
        }

        [Fact]
        public void ARelativeDateKeywordIsReadInAnyCase()
        {
            var parser = new DateConstraintParserSql();

            // The lower-case date^today resolves against the given time, 5 January 2012, to
            // 20120105.
            Assert.Equal("(study.study_date = \"20120105\")", parser.ProcessDateConstraints("study.study_date = \"date^today\"", new DateTime(2012, 1, 5, 12, 0, 0)));
        }

        [Fact]
        public void ADateTimeWindowWithinOneDayEndsAtItsEnd()
        {
            var parser = new DateConstraintParserSql();

            // WITHIN^2^HOURS at 12:00 gives bounds from 10:00 to 14:00 on the same day, written as
            // yyyyMMddHHmmss.
            Assert.Equal("(order_info.request_date_time >= \"20120105100000\" and order_info.request_date_time <= \"20120105140000\")",
                parser.ProcessDateConstraints("order_info.request_date_time = \"WITHIN^2^HOURS\"", new DateTime(2012, 1, 5, 12, 0, 0)));
        }
    }
}
