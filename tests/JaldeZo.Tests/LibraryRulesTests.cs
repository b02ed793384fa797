/*
 * Checks library rules that need no database: SQL text building, text-to-value conversion,
 * electronic tag formatting, composite breed shares, breeding state transitions and market invoice
 * parsing. Each test builds its input inline. It then asserts on a returned value, or on the
 * reader's table and error message. The tests share no state, so they can run in any order.
 */
using System;
using System.Data;
using System.Linq;
using AnimalManager;
using DatabaseInteraction;
using ExternalInterfaceManager;
using LifecycleManager;
using Utilities;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// The library's rules that run without a database.
    /// </summary>
    public class LibraryRulesTests
    {
        [Fact]
        public void SqlStringBuilderEscapesQuotesAndWritesDatesInTheSystemCulture()
        {
            // The insert below expects this date as '07/03/2024 14:05:00', day first. The test
            // sets no culture, so it passes only where the current culture writes dates that way.
            DateTime born = new DateTime(2024, 3, 7, 14, 5, 0);

            SqlStringBuilder insert = new SqlStringBuilder(eSqlStringType.Insert);
            // The apostrophe is doubled when quoted, so O'Neill becomes 'O''Neill'.
            insert.AddNameValue("Name", "O'Neill");
            insert.AddNameValue("DateOfBirth", born);
            // LastNameValue closes the list: the columns come out comma-joined with no trailing
            // separator, and the integer 3 is quoted like the strings.
            insert.LastNameValue("Sex", 3);
            Assert.Equal("Name,DateOfBirth,Sex", insert.Columns.ToString());
            Assert.Equal("'O''Neill', '07/03/2024 14:05:00', '3'", insert.Values.ToString().Trim());

            SqlStringBuilder update = new SqlStringBuilder(eSqlStringType.Update);
            update.AddNameValue("Name", "Daisy");
            // The expected SET text has no LeftDate, so a zero date is left out of an update
            // rather than written.
            update.AddNameValue("LeftDate", new DateTime(0));
            update.LastNameValue("Notes", "it's lame");
            Assert.Equal("Name = 'Daisy', Notes = 'it''s lame'", update.SetString.ToString().Trim());
        }

        [Fact]
        public void ConversionReadsDatesDayFirstAndRefusesWhatItCannotRead()
        {
            // Dates are read day first: 01/12/2023 is 1 December. Empty text gives the zero date
            // instead of an exception.
            Assert.Equal(new DateTime(2023, 12, 1), Conversion.StringToDate("01/12/2023"));
            Assert.Equal(new DateTime(0), Conversion.StringToDate(""));
            // StringToDate2 takes eight digits, ddMMyyyy, with no separators: 09052021 is 9 May
            // 2021.
            Assert.Equal(new DateTime(2021, 5, 9), Conversion.StringToDate2("09052021"));
            Assert.Equal(12.5m, Conversion.StringToDecimal("12.5"));
            // A failed conversion throws, and its message names the text it could not read.
            Exception e = Assert.ThrowsAny<Exception>(() => Conversion.StringToInt32("twelve"));
            Assert.Contains("twelve", e.Message);
        }

        [Fact]
        public void ElectronicTagsConvertBetweenTheReadableAndNumericForms()
        {
            // The country letters become their numeric country code and the spaces go, in either
            // letter case: UK gives 826 and IE gives 372, each followed by the remaining 13
            // digits.
            Assert.Equal(8260808104793001L, Animal.ConvertEidVisNo("UK 0808104 793001"));
            Assert.Equal(3720808104793001L, Animal.ConvertEidVisNo("ie0808104793001"));
            // The reverse puts the letters back for the first three digits, then splits the rest
            // into groups of 7 and 6 digits.
            Assert.Equal("UK 0808104 793001", Animal.ConvertEidNoVis(8260808104793001L));
            Assert.Equal("IE 0808104 793001", Animal.ConvertEidNoVis(3720808104793001L));
            // too short to hold a country code: given back as it is
            Assert.Equal("12345", Animal.ConvertEidNoVis(12345L));
        }

        [Fact]
        public void CompositeBreedGivesTheShareOfEachBreed()
        {
            // Each letter is followed by its count, and a breed's share is its count over the
            // total: H8J8 gives 8/16 = 0.5, H12J4 gives 4/16 = 0.25, and a breed that is absent
            // gives 0.
            Assert.Equal(0.5, Genetics.GetPercentageFromComposite("H8J8", "J"), 3);
            Assert.Equal(0.25, Genetics.GetPercentageFromComposite("H12J4", "J"), 3);
            Assert.Equal(0.0, Genetics.GetPercentageFromComposite("H8J8", "A"), 3);
        }

        [Fact]
        public void BreedingEventsAreAllowedOnlyFromTheStatesThatLeadToThem()
        {
            // A scan needs a served animal, a birth needs a pregnant one, and an AI service may
            // follow a heat.
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Served, eBreedingEventType.Scan));
            Assert.False(BreedingEvent.CheckStateChange(eAnimalBreedingState.Heat, eBreedingEventType.Scan));
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Pregnant, eBreedingEventType.Birth));
            Assert.False(BreedingEvent.CheckStateChange(eAnimalBreedingState.Served, eBreedingEventType.Birth));
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Heat, eBreedingEventType.AIService));
            // an animal with no breeding state yet takes any event
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Unset, eBreedingEventType.Birth));
        }

        [Fact]
        public void MarketInvoiceLinesBecomeTheAnimalsBought()
        {
            // Each Animal element becomes one row of TranslatedData, and SourceName fills FromTo
            // on every row.
            InvoiceReader reader = new InvoiceReader(eInvoiceType.ROI_NI_Market);
            reader.Parse("C1",
                "<AnimalMovements><SourceName>Mart One</SourceName>" +
                "<Animal><TagNo>IE141234561234</TagNo><Sex>HFR</Sex><DOB>01/02/2022</DOB><EventDate>03/04/2024</EventDate>" +
                "<BreedCode>LMX</BreedCode><Price>1250.50</Price><Weight>480</Weight></Animal>" +
                "<Animal><TagNo>UK9123456700031</TagNo><Sex>BULL</Sex><DOB>05/06/2023</DOB><EventDate>03/04/2024</EventDate>" +
                "<BreedCode>CHX</BreedCode><Price>900</Price><Weight>350.5</Weight></Animal></AnimalMovements>");

            DataTable animals = reader.TranslatedData;
            Assert.Equal(2, animals.Rows.Count);
            // The Irish tag is regrouped as 2-5-1-4 digits after the country, while the UK tag is
            // kept as given. The sex codes HFR and BULL read as Female and Bull.
            Assert.Equal("IE 14-12345-6-1234", animals.Rows[0]["NationalID"]);
            Assert.Equal("Female", animals.Rows[0]["SexText"]);
            Assert.Equal("Mart One", animals.Rows[0]["FromTo"]);
            // Price is stored as a double. ErrorMessage stays empty when every line is read.
            Assert.Equal(1250.5, (double)animals.Rows[0]["Price"]);
            Assert.Equal("UK9123456700031", animals.Rows[1]["NationalID"]);
            Assert.Equal("Bull", animals.Rows[1]["SexText"]);
            Assert.Equal("", reader.ErrorMessage);
        }

        [Fact]
        public void MarketInvoiceWithAnUnknownSexSaysSo()
        {
            InvoiceReader reader = new InvoiceReader(eInvoiceType.ROI_NI_Market);
            reader.Parse("C1",
                "<AnimalMovements><SourceName>Mart One</SourceName>" +
                "<Animal><TagNo>UK9123456700031</TagNo><Sex>XX</Sex><DOB>05/06/2023</DOB><EventDate>03/04/2024</EventDate>" +
                "<BreedCode>CHX</BreedCode><Price>900</Price><Weight>350</Weight></Animal></AnimalMovements>");
            // An unknown sex code does not throw from Parse. It is named in ErrorMessage instead.
            Assert.Contains("XX", reader.ErrorMessage);
        }
    }
}
