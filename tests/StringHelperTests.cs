/*
 * Tests the string and enum extension helpers on null, empty and plain strings, and on enum
 * members with and without a Description.
 */
using System.ComponentModel;
using Web.Framework.Common.Infrastructure.Extension;
using Xunit;

namespace Tests
{
    public class StringHelperTests
    {
        private enum Colour
        {
            [Description("Dark red")] Red,
            Blue
        }

        [Fact]
        public void IsNullOrEmptyAddSpaceAndGetDescriptionFollowTheirSummaries()
        {
            Assert.True(((string)null).IsNullOrEmpty());
            Assert.True("".IsNullOrEmpty());
            Assert.False("text".IsNullOrEmpty());
            Assert.Equal(" a", "a".AddSpace());
            // With no argument AddSpace prefixes one space; with 2 the expected prefix is eleven
            // spaces.
            Assert.Equal(new string(' ', 11) + "a", "a".AddSpace(2));
            Assert.Equal("Dark red", Colour.Red.GetDescription());
            // Members without a Description, and undefined values such as 7, give null.
            Assert.Null(Colour.Blue.GetDescription());
            Assert.Null(((Colour)7).GetDescription());
        }
    }
}
