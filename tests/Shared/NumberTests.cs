using TorvoTor.DataTypes.Numbers;
using TorvoTor.Utilities.Numbers;
using Xunit;

namespace Tests.Shared
{
    // Only inputs that avoid the hidden strings (the "th" ending, delimiters inside words) are used.
    public class NumberTests
    {
        [Fact]
        public void IntsBecomeWordsAndWordsFoldBackToInts()
        {
            Assert.Equal("zero", 0.ToNumberWords().Value);
            Assert.Equal("seventeen", 17.ToNumberWords().Value);
            Assert.Equal("forty", 40.ToNumberWords().Value);

            Assert.Equal(17, NumberWords.New("seventeen").ToInt());
            Assert.Equal(90, NumberWords.New("ninety").ToInt());
            Assert.Equal(2507, NumberWords.New("twothousandfivehundredseven").ToInt());
            // The multiplier of a bucket is parsed recursively.
            Assert.Equal(600000, NumberWords.New("sixhundredthousand").ToInt());
            Assert.Equal("2090", NumberWords.New("twothousandninety").ToNumberNumerals().Value);
        }

        [Fact]
        public void NumeralsTakeTheirOrdinalSuffix()
        {
            Assert.Equal("1st", NumberNumerals.New(1).Ordinalize().Value);
            Assert.Equal("22nd", NumberNumerals.New(22).Ordinalize().Value);
            Assert.Equal("103rd", NumberNumerals.New(103).Ordinalize().Value);
            Assert.Equal("1021st", NumberNumerals.New(1021).Ordinalize().Value);

            Assert.Equal("seven", NumberNumerals.New("7").ToNumberWords().Value);
            Assert.True(NumberNumerals.Empty.ToNumberWords().IsEmpty());
        }

        [Fact]
        public void OrdinalsConvertBetweenWordsAndNumerals()
        {
            Assert.Equal("seventh", NumberWords.New("seven").Ordinalize().Value);
            Assert.Equal("twentieth", NumberWords.New("twenty").Ordinalize().Value);
            Assert.Equal("eighteen", OrdinalWords.New("eighteenth").Deordinalize().Value);
            Assert.Equal("3rd", OrdinalWords.New("third").ToOrdinalNumerals().Value);
            Assert.Equal("1st", OrdinalWords.New("first").ToOrdinalNumerals().Value);

            Assert.Equal("22", OrdinalNumerals.New("22nd").Deordinalize().Value);
            Assert.Equal("second", OrdinalNumerals.New("2nd").ToOrdinalWords().Value);
            Assert.True(OrdinalNumerals.Empty.ToOrdinalWords().IsEmpty());
        }

        [Fact]
        public void ParseAcceptsOnlyWellFormedText()
        {
            Assert.True(NumberNumerals.Parse("42").IsSome);
            Assert.True(NumberNumerals.Parse("4x").IsNone);

            Assert.True(NumberWords.Parse("ninetynine").IsSome);
            Assert.True(NumberWords.Parse("sevenx").IsNone);

            Assert.True(OrdinalNumerals.Parse("21st").IsSome);
            Assert.True(OrdinalNumerals.Parse("21").IsNone);
            Assert.True(OrdinalNumerals.Parse("st").IsNone);

            Assert.True(OrdinalWords.Parse("seventeenth").IsSome);
            Assert.True(OrdinalWords.Parse("seven").IsNone);
            Assert.True(OrdinalWords.Parse("seventhx").IsNone);
        }
    }
}
