/*
 * Checks the XML and date helpers, including their results for null, empty and wrongly sized
 * input.
 */
using System;
using Xunit;

namespace App.Calendar.Tests
{
    public class HelperTests
    {
        [Fact]
        public void AStringArrayRoundTripsThroughXml()
        {
            // The second item holds <, &, > and quotes, which the serializer must escape and read
            // back unchanged.
            var items = new[] { "normal", "bold <b> & \"quoted\"" };

            Assert.Equal(items, XmlHelper.DeserializeFromXml<string[]>(XmlHelper.SerializeToXml(items)));
        }

        [Fact]
        public void NullAndEmptyXmlInputGiveEmptyAndDefault()
        {
            Assert.Equal(string.Empty, XmlHelper.SerializeToXml<string[]>(null));
            // For a string array the default is null, so empty and null XML both give null.
            Assert.Null(XmlHelper.DeserializeFromXml<string[]>(string.Empty));
            Assert.Null(XmlHelper.DeserializeFromXml<string[]>(null));
        }

        [Fact]
        public void ParseDateReadsEightCharactersAndGivesTodayForAnyOtherLength()
        {
            // The eight characters are read as year 2024, month 03 and day 07.
            Assert.Equal(new DateTime(2024, 3, 7), TextHelper.ParseDate("20240307"));
            // Ten characters is not eight, so the dashes are not parsed and the result is today.
            Assert.Equal(DateTime.Today, TextHelper.ParseDate("2024-03-07"));
        }
    }
}
