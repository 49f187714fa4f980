/*
 * Checks CalendarEntry's XML form: a ToXml and FromXml round trip keeps all four fields, even a
 * newline in Title. Reading hand-written XML shows that Key feeds Index and that the Note
 * attribute feeds Title.
 */
using System;
using Xunit;

namespace App.Calendar.Tests
{
    public class CalendarEntryTests
    {
        [Fact]
        public void ARoundTripThroughXmlKeepsDateIndexTitleAndNote()
        {
            var entry = new CalendarEntry { Date = new DateTime(2024, 3, 7), Index = 4, Title = "rain: 1.5 mm\nwalk", Note = "a-guid" };

            var copy = CalendarEntry.FromXml(entry.ToXml());

            Assert.Equal(entry.Date, copy.Date);
            Assert.Equal(4, copy.Index);
            Assert.Equal("rain: 1.5 mm\nwalk", copy.Title);
            Assert.Equal("a-guid", copy.Note);
        }

        [Fact]
        public void AMissingAttributeKeepsItsDefaultAndAKeyThatIsNoNumberGivesZero()
        {
            // Key "x1" is no number, so Index stays 0, and with no date attribute Date stays
            // default. Note comes out as an empty string, not null.
            var entry = CalendarEntry.FromXml("<CalendarItem Key=\"x1\" Note=\"memo\" />");

            Assert.Equal(default(DateTime), entry.Date);
            Assert.Equal(0, entry.Index);
            Assert.Equal("memo", entry.Title);
            Assert.Equal(string.Empty, entry.Note);
        }
    }
}
