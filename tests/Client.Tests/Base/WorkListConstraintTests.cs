using ZenlaDex.WorkListConstraints;
using Xunit;

namespace Client.Tests.Base
{
    public class WorkListConstraintTests
    {
        private static QueryItemData Item(string attributeClass, string attributeName, string value, string dataType = "STRING")
        {
            return new QueryItemData { attributeClass = attributeClass, attributeName = attributeName, valueText = value, attributeDataType = dataType };
        }

        [Fact]
        public void BuildQueryOrsTheValuesOfOneCriterionAndAndsTheCriteria()
        {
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
        public void EmptyCriteriaGiveNoQuery()
        {
            var content = new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("study", "modality", "**") } } } };

            Assert.Equal(string.Empty, content.BuildQuery());
            Assert.Equal(string.Empty, new QueryContentData().BuildQuery());
        }

        [Fact]
        public void AConstrainedSearchNeedsAnExactIdOrAPatientNameOfThreeLetters()
        {
            bool met;
            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_name", "ab*") } } } }.BuildQuery(true, out met);
            Assert.False(met);

            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_id", "P1*") } } } }.BuildQuery(true, out met);
            Assert.False(met);

            new QueryContentData { queryData = new[] { new QueryData { queryItemData = new[] { Item("patient", "patient_id", "P1") } } } }.BuildQuery(true, out met);
            Assert.True(met);
        }
    }
}
